/*
 * Declares delegate types for searcher events and searcher messages.
 */
namespace WebSearchAssistant
{
	public delegate void SearcherEventHandler(object sender, SearcherEventArgs e);

	public delegate void SearcherMessageHandler(object sender, SearcherMessageArgs e);
}
