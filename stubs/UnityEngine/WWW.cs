// Stand-in for the Unity engine: WWW, a download whose audio clip streams in.
namespace UnityEngine
{
	public class WWW
	{
		string m_Url;
		AudioClip m_Clip;

		public WWW(string url)
		{
			m_Url = url;
		}

		// A clip named after the url, 120 s long, ready to play after 0.3 s of frames, or never when the
		// download fails.
		public AudioClip audioClip
		{
			get
			{
				if (m_Clip == null)
					m_Clip = new AudioClip(m_Url, 120f, error == null ? 0.3f : float.PositiveInfinity);
				return m_Clip;
			}
		}

		// Null, or why the download failed.
		public string error
		{
			get { return Host.missingUrls.Contains(m_Url) ? "404 Not Found" : null; }
		}
	}
}
