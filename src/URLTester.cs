using UnityEngine;

public class URLTester : MonoBehaviour
{
	private URLOpener m_opener;
	private string m_url = "google.com";

	// Use this for initialization
	private void Start()
	{
		
	}
	
	// Update is called once per frame
	private void Update()
	{
		// Opens the page once only: after the first frame the opener exists and Update returns at
		// once.
		if( m_opener != null )
			return;

		m_opener = new URLOpener( m_url );
		m_opener.OpenURL();
	}
}
