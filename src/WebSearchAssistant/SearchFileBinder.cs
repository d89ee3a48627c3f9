using System;
using System.Runtime.Serialization;

namespace WebSearchAssistant
{
	/// <summary>
	/// Lets a .wsa file build only what a saved search holds, the Searcher and its
	/// SearchResults; any other type in the file fails the load.
	/// </summary>
	public class SearchFileBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			if(typeName == typeof(Searcher).FullName)
				return typeof(Searcher);
			if(typeName == typeof(SearchResult).FullName)
				return typeof(SearchResult);
			throw new SerializationException("Invalid File Format");
		}
	}
}
