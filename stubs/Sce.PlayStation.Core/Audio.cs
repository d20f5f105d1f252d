// Stand-in for the console runtime's audio (Sce.PlayStation.Core.Audio). It outputs no sound:
// it requires the sound file and keeps each player's volume, loop and playing state.
using System;
using System.IO;

namespace Sce.PlayStation.Core.Audio
{
	public class Sound : IDisposable
	{
		readonly string filename;

		/// <summary>Requires the sound file; a missing one throws.</summary>
		public Sound(string filename)
		{
			if (!File.Exists(filename)) throw new FileNotFoundException("sound not found", filename);
			this.filename = filename;
		}

		public SoundPlayer CreatePlayer() { return new SoundPlayer(); }

		public void Dispose() { }
	}

	public class SoundPlayer : IDisposable
	{
		public float Volume { get; set; } = 1.0f;
		public bool Playing { get; private set; }

		public void Play() { Playing = true; }

		public void Stop() { Playing = false; }

		public void Dispose() { Playing = false; }
	}

	public class Bgm : IDisposable
	{
		readonly string filename;

		/// <summary>Requires the music file; a missing one throws.</summary>
		public Bgm(string filename)
		{
			if (!File.Exists(filename)) throw new FileNotFoundException("music not found", filename);
			this.filename = filename;
		}

		public BgmPlayer CreatePlayer() { return new BgmPlayer(); }

		public void Dispose() { }
	}

	public class BgmPlayer : IDisposable
	{
		public float Volume { get; set; } = 1.0f;
		public bool Loop { get; set; }
		public bool Playing { get; private set; }

		public void Play() { Playing = true; }

		public void Stop() { Playing = false; }

		public void Dispose() { Playing = false; }
	}
}
