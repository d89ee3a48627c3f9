/*
 * Checks the query classes without any window. SearchStringParser splits text into tokens.
 * SearchTerm and SearchFileType parse and print single tokens. SearchConfig splits an assigned
 * query into fields and builds it back only on RefreshQuery. SearchResult strips markup from what
 * a service returns. Each test builds its objects from strings and checks both the parsed fields
 * and the text they evaluate back to.
 */
using System;
using Xunit;

namespace WebSearchAssistant.Tests
{
	/// <summary>
	/// The query rules that every search rests on.
	/// </summary>
	public class QueryRulesTests
	{
		[Fact]
		public void ParserKeepsQuotedPhrasesAndMarksOnlyTheTokenAfterOr()
		{
			// The input ends with an unclosed quote, the case covered further down.
			SearchStringParser p = new SearchStringParser("alpha \"big cat\" OR dog \"open end");
			Assert.Equal("alpha", p.GetToken());
			Assert.False(p.ORPrev);
			Assert.Equal("big cat", p.GetToken());
			Assert.False(p.ORPrev);
			Assert.Equal("dog", p.GetToken());
			// ORPrev is true only for the token right after OR, and OR itself is never returned as
			// a token.
			Assert.True(p.ORPrev);
			// Without a closing quote the phrase ends at the next space.
			Assert.Equal("open", p.GetToken());
			Assert.False(p.ORPrev);
			Assert.Equal("end", p.GetToken());
			// Past the end, GetToken returns an empty string.
			Assert.Equal("", p.GetToken());
		}

		[Fact]
		public void TermReadsTheSignBeforeTheModifierAndQuotesPhrases()
		{
			// The sign comes first and the modifier name matches regardless of case, while the
			// term keeps its own case.
			SearchTerm forced = new SearchTerm("+INTITLE:Big");
			Assert.Equal(SearchInclusion.Force, forced.Inclusion);
			Assert.Equal(SearchTermModifer.Title, forced.Modifier);
			Assert.Equal("Big", forced.Term);

			SearchTerm excluded = new SearchTerm("-inurl:cat");
			Assert.Equal(SearchInclusion.Exclude, excluded.Inclusion);
			Assert.Equal(SearchTermModifer.Url, excluded.Modifier);

			// A sign after the colon belongs to the term, so the inclusion stays Normal.
			SearchTerm signAfter = new SearchTerm("intext:-cat");
			Assert.Equal(SearchInclusion.Normal, signAfter.Inclusion);
			Assert.Equal(SearchTermModifer.Body, signAfter.Modifier);
			Assert.Equal("-cat", signAfter.Term);

			SearchTerm phrase = new SearchTerm();
			phrase.Term = "big cat";
			phrase.Inclusion = SearchInclusion.Force;
			phrase.Modifier = SearchTermModifer.Link;
			// A term containing a space is quoted when evaluated, with the sign placed before the
			// modifier.
			Assert.Equal("+inlinks:\"big cat\"", phrase.Evaluate());
		}

		[Fact]
		public void FileTypeReadsAndWritesItsExclusion()
		{
			SearchFileType excluded = new SearchFileType("-filetype:pdf");
			Assert.True(excluded.Exclude);
			Assert.Equal("pdf", excluded.Ext);
			Assert.Equal("-filetype:pdf", excluded.Evaluate());
			// A file type without a leading minus evaluates without one.
			Assert.Equal("filetype:doc", new SearchFileType("filetype:doc").Evaluate());
		}

		[Fact]
		public void QueryIsRebuiltOnlyByRefreshQueryAndRoundTrips()
		{
			const string query = "allintitle: cat OR dog -mouse daterange:2452122-2452132 site:example.org filetype:pdf -filetype:doc";
			SearchConfig c = new SearchConfig();
			c.Query = query;
			// Assigning Query parses it into fields but leaves Query null until RefreshQuery runs.
			// The second daterange number is read back as EndDate.
			Assert.Null(c.Query);
			Assert.Equal(SearchTermModifer.Title, c.Modifier);
			Assert.Equal(new DateTime(2001, 8, 11), c.EndDate);
			Assert.Equal("example.org", c.Site);

			c.RefreshQuery();
			Assert.Equal(query, c.Query);
			// The desktop query keeps the words and OR, and leaves out the rest.
			Assert.Equal("cat OR dog -mouse filetype:pdf", c.DesktopQuery);
		}

		[Fact]
		public void AllInPrefixClearsTheTermsOwnScopesAndDatesBecomeDayNumbers()
		{
			// A term's own intitle: is dropped once allintext: covers the whole query, and the
			// prefix is moved to the front.
			SearchConfig c = new SearchConfig();
			c.Query = "intitle:cat allintext: dog";
			c.RefreshQuery();
			Assert.Equal("allintext: cat dog", c.Query);

			c.Query = "inurl:cat OR \"big dog\"";
			// The assigned query has no daterange, so the range comes from the fields set
			// afterwards, and RefreshQuery appends it after the terms.
			c.UseDateRange = true;
			c.StartDate = new DateTime(2001, 8, 11);
			c.EndDate = new DateTime(2002, 8, 1);
			c.RefreshQuery();
			Assert.Equal("inurl:cat OR \"big dog\" daterange:2452132-2452487", c.Query);
			// The desktop query drops inurl: as well as the date range.
			Assert.Equal("cat OR \"big dog\"", c.DesktopQuery);
		}

		[Fact]
		public void LanguageAndRestrictStringsJoinWithDotAndBar()
		{
			SearchConfig c = new SearchConfig();
			// A bar joins an entry to the one before it with OR, a dot starts a new entry, and a
			// leading minus excludes it. Language stays empty until RefreshQuery.
			c.Language = "lang_en|lang_fr.-lang_de";
			c.Restrict = "countryFR|-linux.unclesam";
			Assert.Equal("", c.Language);
			Assert.Equal(3, c.Languages.Count);
			Assert.True(((SearchLanguage)c.Languages[1]).OrPrev);
			Assert.True(((SearchLanguage)c.Languages[2]).Exclude);
			// linux is stored as a Topic restrict, while countryFR is a country.
			Assert.Equal(SearchRestrictType.Topic, ((SearchRestrict)c.Restricts[1]).Type);

			c.RefreshQuery();
			Assert.Equal("lang_en|lang_fr.-lang_de", c.Language);
			Assert.Equal("countryFR|-linux.unclesam", c.Restrict);

			// An id that no table holds leaves an empty slot.
			c.Restrict = "countryUS.countryXX";
			c.RefreshQuery();
			// countryXX is dropped, but the dot that separated it stays.
			Assert.Equal("countryUS.", c.Restrict);
		}

		[Fact]
		public void ResultTakesMarkupOutOfTitleAndSnippetButNotTheUrl()
		{
			// Tags and entities are taken out of the title and snippet, and <br> becomes a
			// newline. The URL keeps &amp; exactly as given.
			SearchResult r = new SearchResult("<b>Big</b> &amp; Co&#39;s", "http://x/?a=1&amp;b=2",
				"one<br>two &lt;tag&gt; <a href=x>link</a>", SearchResultType.Web);
			Assert.Equal("Big & Co's", r.Title);
			Assert.Equal("http://x/?a=1&amp;b=2", r.URL);
			Assert.Equal("one\ntwo tag <a href=x>link", r.Snippet);
		}
	}
}
