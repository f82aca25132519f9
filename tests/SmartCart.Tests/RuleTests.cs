/*
 * Checks the model classes without the form: a fixed three-category list is sorted both ways, the
 * static statistics are reset and filled, and a product added to a category is changed to show
 * that the original stays as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace SmartCart.Tests
{
	/// <summary>
	/// The rules that the form rests on: the sort orders, the statistics and the copy that a category keeps.
	/// </summary>
	public class RuleTests
	{
		private Shoplist List()
		{
			Shoplist shoplist = new Shoplist("Veckan");
			// Positions 3, 12 and 2 are out of order both by name and by number, and the products
			// start unsorted.
			Category dairy = new Category("Mejeri", "0,0,0", "3", "mejeri.png");
			dairy.AddProduct(new Product("Smör", "1", "false", "45"));
			dairy.AddProduct(new Product("Mjölk", "1", "false", "14"));
			shoplist.AddCategory(dairy);
			shoplist.AddCategory(new Category("Bröd", "0,0,0", "12", "brod.png"));
			shoplist.AddCategory(new Category("Frukt", "0,0,0", "2", "frukt.png"));
			return shoplist;
		}

		[Fact]
		public void SortLetterOrdersCategoriesAndProductsByName()
		{
			Shoplist shoplist = this.List();
			shoplist.SortLetter();
			Assert.Equal(new[] { "Bröd", "Frukt", "Mejeri" }, shoplist.GetCategories().Select(c => c.name));
			Assert.Equal(new[] { "Mjölk", "Smör" }, shoplist.GetCategories()[2].GetProducts().Select(p => p.name));
		}

		[Fact]
		public void SortHemkopOrdersCategoriesByPositionAsNumbers()
		{
			Shoplist shoplist = this.List();
			shoplist.SortHemkop();
			// As numbers the positions order 2, 3, 12; compared as text, 12 would come first.
			Assert.Equal(new[] { "Frukt", "Mejeri", "Bröd" }, shoplist.GetCategories().Select(c => c.name));
		}

		[Fact]
		public void StatisticsAddsTheYearOnceAndAddsOrTakesOffThisMonth()
		{
			string year = DateTime.Now.Year.ToString();
			string month = DateTime.Now.Month.ToString();
			// The dictionary is static and shared with every other test, so it is replaced to
			// start empty.
			Statistics.years = new Dictionary<string, Dictionary<string, int>>();
			Statistics.checkStatYear();
			Assert.Equal(12, Statistics.years[year].Count);
			Assert.All(Statistics.years[year].Values, total => Assert.Equal(0, total));
			Statistics.AddValue(30);
			Statistics.checkStatYear();
			// The second check keeps the existing year, so 30 minus 12 leaves 18.
			Statistics.AddValue(-12);
			Assert.Equal(18, Statistics.years[year][month]);
		}

		[Fact]
		public void AddProductKeepsACopyOfItsOwn()
		{
			Product catalogued = new Product("Ost", "1", "false", "80");
			Category category = new Category("Mejeri", "0,0,0", "3", "mejeri.png");
			category.AddProduct(catalogued);
			category.GetProducts()[0].amount = 5;
			category.GetProducts()[0].price = 70;
			Assert.Equal(1, catalogued.amount);
			Assert.Equal(80, catalogued.price);
		}
	}
}
