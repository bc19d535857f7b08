using UnityEngine;

public class URLOpener
{
	private string m_url = string.Empty;

	public URLOpener( string url )
	{
		m_url = url;
	}

	public URLOpener()
	{}

	public void OpenURL()
	{
		if( !m_url.Contains( "https://" ) && !m_url.Contains( "http://" ) )
		{
			m_url = "http://" + m_url;
		}

		// The updated address is kept, so calling this again adds nothing more.
		Application.OpenURL( m_url );
	}

	public void OpenURL( string url )
	{
		m_url = url;

		if( !m_url.Contains( "https://" ) && !m_url.Contains( "http://" ) )
		{
			m_url = "http://" + m_url;
		}

		Application.OpenURL( m_url );
	}
}
