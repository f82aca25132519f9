using System;
using System.Collections.Generic;

namespace SmartCart
{
	/// <summary>
	/// A category of products with its colour ("r,g,b"), its position in the store and its icon.
	/// </summary>
	public class Category
	{
		public string name;
		public string color;
		public int position;
		public string image;
		private List<Product> products;

		public Category(string name, string color, string position, string image)
		{
			this.name = name;
			this.color = color;
			this.position = Convert.ToInt32(position);
			this.image = image;
			this.products = new List<Product>();
		}

		public List<Product> GetProducts()
		{
			return this.products;
		}

		/// <summary>
		/// Adds a copy of the product, so that the category's product changes on its own.
		/// </summary>
		public void AddProduct(Product product)
		{
			this.products.Add(new Product(product.name, product.amount.ToString(), product.bought.ToString(), product.price.ToString()));
		}

		public void DeleteProduct(Product product)
		{
			this.products.Remove(product);
		}
	}
}
