/*
 * Represents one word or phrase of a query together with its sign and its field operator. The
 * string constructor peels off at most one leading + or -, then at most one of intext:, inlinks:,
 * intitle: or inurl:. Evaluate writes these parts back in the same order.
 */
using System;

namespace WebSearchAssistant
{
	public class SearchTerm
	{
		protected string             m_sTerm="";
		protected SearchTermModifer  m_iModifier=SearchTermModifer.None;
		protected SearchInclusion    m_iInclusion=SearchInclusion.Normal;
		protected bool               m_bOrPrev=false;
		public SearchTerm()
		{
		}
		public string Term
		{
			get
			{
				return(m_sTerm);
			}
			set
			{

				m_sTerm=value;
			}
		}
		public SearchTermModifer Modifier
		{
			get
			{
				return(m_iModifier);
			}
			set
			{
				m_iModifier=value;
			}
		}
		public SearchInclusion Inclusion
		{
			get
			{
				return(m_iInclusion);
			}
			set
			{
				m_iInclusion=value;
			}
		}
		public bool OrPrev
		{
			get
			{
				return(m_bOrPrev);
			}
			set
			{
				m_bOrPrev=value;
			}
		}
        public SearchTerm(string term)
        {
            try
            {
                m_iInclusion=SearchInclusion.Normal;
                // Only the first character is tested, so "+-x" becomes a forced term whose text is
                // "-x".
                if(term.IndexOf("+")==0)
                {
                    term=term.Remove(0,1);
                    m_iInclusion=SearchInclusion.Force;
                }
                else
                    if(term.IndexOf("-")==0)
                {
                    term=term.Remove(0,1);
                    m_iInclusion=SearchInclusion.Exclude;
                }
                // The prefix test ignores case, but the stripped text keeps its original case:
                // "+InTitle:Foo Bar" yields Force, Title and Term "Foo Bar".
                string termTest=term.ToLower();

                m_iModifier=SearchTermModifer.None;
                if(termTest.IndexOf(@"intext:")==0)
                {
                    term=term.Substring(@"intext:".Length);
                    m_iModifier=SearchTermModifer.Body;
                }
                else
                    if(termTest.IndexOf(@"inlinks:")==0)
                {
                    term=term.Substring(@"inlinks:".Length);
                    m_iModifier=SearchTermModifer.Link;
                }
                else
                    if(termTest.IndexOf(@"intitle:")==0)
                {
                    term=term.Substring(@"intitle:".Length);
                    m_iModifier=SearchTermModifer.Title;
                }
                else
                    if(termTest.IndexOf(@"inurl:")==0)
                {
                    term=term.Substring(@"inurl:".Length);
                    m_iModifier=SearchTermModifer.Url;
                }
                m_sTerm=term;

            }
            catch (Exception E)
            {
                // A null term throws at the first IndexOf. The message is shown, and the object
                // keeps an empty term with Normal inclusion and no modifier.
                System.Windows.Forms.MessageBox.Show(E.Message);
            }
        }

        /// <summary>
        /// Rebuilds the query text as sign, then the operator in lower case, then the term; the
        /// example above gives +intitle:"Foo Bar".
        /// </summary>
        public string Evaluate()
        {
            string retVal=@"";
            switch(m_iInclusion)
            {
                case SearchInclusion.Exclude:
                    retVal+="-";
                    break;
                case SearchInclusion.Force:
                    retVal+="+";
                    break;
            }
            switch(m_iModifier)
            {
                case SearchTermModifer.Body:
                    retVal+=@"intext:";
                    break;
                case SearchTermModifer.Link:
                    retVal+=@"inlinks:";
                    break;
                case SearchTermModifer.Title:
                    retVal+=@"intitle:";
                    break;
                case SearchTermModifer.Url:
                    retVal+=@"inurl:";
                    break;
                case SearchTermModifer.None:
                    break;
            }
            // A term containing a space is wrapped in double quotes so it stays one phrase; an
            // empty term is written bare.
            if(Term.IndexOf(@" ")>=0)
            {
                retVal+=@"""";
                retVal+=Term;
                retVal+=@"""";
            }
            else
            {
                retVal+=Term;
            }
            return(retVal);

        }

		

		

	}
}
