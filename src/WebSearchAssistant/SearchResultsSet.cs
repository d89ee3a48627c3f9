/*
 * Builds a DataSet holding two empty tables of string columns: SearchResults with URL and Snippet,
 * and DektopSearchResults, which adds a Type column.
 */
using System;
using System.Data;

namespace WebSearchAssistant
{
	public class SearchResultsSet : DataSet
	{
		public SearchResultsSet()
		{
			// Tables are added in this order, so SearchResults sits at index 0 and
			// DektopSearchResults at index 1.
			Tables.Add(new SearchResultsTable());
			Tables.Add(new DektopSearchResultsTable());
		}
	}

	public class SearchResultsTable : DataTable
	{
		public SearchResultsTable() : base("SearchResults")
		{
			Columns.Add("URL", typeof(string));
			Columns.Add("Snippet", typeof(string));
			Rows.Clear();
		}
	}

	public class DektopSearchResultsTable : DataTable
	{
		public DektopSearchResultsTable() : base("DektopSearchResults")
		{
			Columns.Add("URL", typeof(string));
			Columns.Add("Snippet", typeof(string));
			Columns.Add("Type", typeof(string));
			Rows.Clear();
		}
	}

}
