using System;

namespace SmartCart
{
	/// <summary>
	/// A product with its amount, price in kr and whether it is bought.
	/// </summary>
	public class Product
	{
		public string name;
		public int amount;
		public bool bought;
		public int price;

		public Product(string name, string amount, string bought, string price)
		{
			this.name = name;
			this.amount = Convert.ToInt32(amount);
			this.bought = Convert.ToBoolean(bought);
			this.price = Convert.ToInt32(price);
		}
	}
}
