/*
 * Keeps the program's settings: whether web and desktop search can be used, the desktop search
 * address, the search key and the maximum result count. Load reads these from the current user's
 * registry and falls back to Modify when they are missing or unreadable. Modify shows
 * ApplicationConfigForm and, on OK, copies its fields back and writes them with SaveToReg. IsReady
 * is true when either kind of search is enabled.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace WebSearchAssistant
{
	#region Main Configuration
	public class ApplicationConfig
	{
		protected bool   m_bEnableWeb=false;
		protected bool   m_bEnableDesktop=false;
		protected string m_sDesktopSearchURL="";
		protected string m_sGoogleKey;
		public ApplicationConfig()
		{
			m_bEnableWeb=false;
            // The form shows this default of 20 until a saved value replaces it.
            m_iMaxResultsCount = 20;
			m_sGoogleKey="";
		}
		#region Public Properties

		public string GoogleKey
		{
			get{return(m_sGoogleKey);}
		}
		public bool IsReady
		{
			get
			{
				
				return(m_bEnableWeb||m_bEnableDesktop);
			}
		}
		public bool WebSearchEnabled
		{
			get{return(m_bEnableWeb);}
		}
		public bool DesktopSearchEnabled
		{
			get{return(m_bEnableDesktop);}
		}
		public string DesktopSearchURL
		{
			get{return(m_sDesktopSearchURL);}
		}

		#endregion
		public bool Load()
		{
			try
			{

				RegistryKey key;

				key=Registry.CurrentUser.OpenSubKey(@"Software\Google\Google Desktop\API", false);
				if(key!=null)
				{
					
					m_sDesktopSearchURL=key.GetValue("search_url","").ToString();
					key.Close();
				}
				// Desktop search counts as enabled only when a non-empty address was read, and a
				// missing key leaves the address empty.
				m_bEnableDesktop=m_sDesktopSearchURL.Length>0;

				key=Registry.CurrentUser.OpenSubKey(@"Software\SelvoZo\WebSearchAssistant", false);

				if(key==null)
				{
					// No saved settings exist yet, so the user is asked for them; if they cancel,
					// Load still returns true with web search off.
					if(!Modify())
						m_bEnableWeb=false;
				}
				else
				{
					try
					{

						m_sGoogleKey=key.GetValue(@"GoogleKey").ToString();
						// If a value is missing, GetValue returns null and the ToString call or
						// the int cast throws. Control then lands in the catch below, which
						// reopens the dialog.
						m_iMaxResultsCount=(int)key.GetValue(@"MaxResultsCount");
						
						m_bEnableWeb=true;
                        key.Close();
					}
					catch(Exception e)
					{
						System.Diagnostics.Trace.Write(e.Message );
						key.Close();
						return(Modify());
					}
				}
			}
			catch(Exception E)
			{
				MessageBox.Show(E.Message);
				return(false);
			}
			return(true);
		}

        public bool Modify()
        {
            try
            {
                using(ApplicationConfigForm frm = new ApplicationConfigForm(this))
                {
                    if(frm.ShowDialog()==DialogResult.Cancel)
                        return(false);

                    // This is parsed before anything is assigned, so non-numeric text throws into
                    // the catch and leaves the current settings unchanged.
                    m_iMaxResultsCount=Convert.ToInt32(frm.txtMaxResults.Text);
                    m_sGoogleKey=frm.txtKey.Text;
                
                    m_bEnableWeb=true;
                
                    SaveToReg();
                    return(true);
                }
            }
            catch (Exception E)
            {
                MessageBox.Show(E.Message);
                System.Diagnostics.Debugger.Log(0, "", E.Message);
                return(false);
            }
        }
        public void SaveToReg()
        {
            RegistryKey key=Registry.CurrentUser.CreateSubKey(@"Software\SelvoZo\WebSearchAssistant");
            if(key==null)
                return;

            key.SetValue(@"GoogleKey",m_sGoogleKey);
            // Stored as an int so that Load's cast back to int succeeds.
            key.SetValue(@"MaxResultsCount",m_iMaxResultsCount);
            key.Close();
        }

        public int MaxResultsCount
        {
            get
            {
                return(m_iMaxResultsCount);
            }
        }
        public int m_iMaxResultsCount;
	}
	#endregion
}
