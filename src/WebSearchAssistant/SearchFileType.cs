/*
 * Holds one file-type restriction of a query, parsed from and turned back into text of the form
 * filetype:ext, with a leading minus for exclusion.
 */
namespace WebSearchAssistant
{
	public class SearchFileType
	{
       	protected string m_sExt="";
        public string Ext
        {
            get
            {
                return(m_sExt);
            }
            set
            {
                m_sExt=value;
            }
        }
       	protected bool m_bExclude=false;
        public bool Exclude
        {
            get
            {
                return(m_bExclude);
            }
            set
            {
                m_bExclude=value;
            }
        }

		public SearchFileType()
		{
		}
        public SearchFileType(string s)
        {
            // Needs at least one character; an empty string throws here.
            if(s[0]=='-')
            {
                Exclude=true;
                s=s.Substring(1);
            }
            // The prefix is removed by length alone, so "-filetype:pdf" yields Exclude true and
            // Ext "pdf", which Evaluate turns back into the same text.
            Ext=s.Substring("filetype:".Length);
            
        }
        public string Evaluate()
        {
            string retVal="";
            if(m_bExclude)
                retVal+="-";
            retVal+="filetype:";
            retVal+=m_sExt;
            return(retVal);

        }
	}
}
