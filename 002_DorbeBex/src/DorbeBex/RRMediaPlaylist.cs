/*
 * Reports device music playback; this class always reports false.
 */
namespace DorbeBex
{
	public class RRMediaPlaylist : DorbeBexBase
	{
		public RRMediaPlaylist () {}

		public virtual bool IsDeviceMusicPlaying() 
		{
			return false;
		}
	}
}
