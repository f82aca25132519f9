namespace SmartCart
{
	/// <summary>
	/// The user's choices: the active list, language, text size, appearance and sorting.
	/// </summary>
	public class Configuration
	{
		public string activeList;
		public string language;
		public string textSize;
		public string appearance;
		public string sortBy;
	}
}
