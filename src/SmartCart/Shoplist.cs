using System.Collections.Generic;

namespace SmartCart
{
	/// <summary>
	/// A shopping list of categories with their products; the product catalogue is one too.
	/// </summary>
	public class Shoplist
	{
		public string name;
		private List<Category> categories;

		public Shoplist(string name)
		{
			this.name = name;
			this.categories = new List<Category>();
		}

		public List<Category> GetCategories()
		{
			return this.categories;
		}

		public void AddCategory(Category category)
		{
			this.categories.Add(category);
		}

		public void DeleteCategory(Category category)
		{
			this.categories.Remove(category);
		}

		/// <summary>
		/// Sorts the categories, and the products in each, by name ("Bokstav").
		/// </summary>
		public void SortLetter()
		{
			this.categories.Sort((a, b) => a.name.CompareTo(b.name));
			foreach (Category category in this.categories)
			{
				category.GetProducts().Sort((a, b) => a.name.CompareTo(b.name));
			}
		}

		/// <summary>
		/// Sorts the categories by their position in the store ("Hemköp").
		/// </summary>
		public void SortHemkop()
		{
			this.categories.Sort((a, b) => a.position.CompareTo(b.position));
		}
	}
}
