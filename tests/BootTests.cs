/*
 * These tests boot the game once through Game, then check that leaving options writes the boot
 * defaults to config.sav, that save data round-trips, the sine and cosine values, and that every
 * atlas entry fits inside its PNG. Each test reaches AppMain's static members by inheriting from
 * Game.
 */
using System.IO;
using GREEN_ISLAND;
using Xunit;

namespace GREEN_ISLAND.Tests
{
	public class BootTests : Game
	{
		[Fact]
		public void BootReachesTitleAndOptionsBackWritesDefaults()
		{
			Boot();
			Menu(5);
			Assert.Equal(3, Scene);
			Frames("1:Up", "1:", "1:Cross", "2:");
			Assert.Equal(1, Scene);
			int[] config = Saved("config.sav");
			// Each listed flag must be written to config.sav with the same value as in memory.
			foreach (int i in new[] { 60, 120, 121, 131, 133, 134, 201, 301, 401 }) Assert.Equal(Flags[i], config[i]);
			Assert.Equal(1, BootFlags[121]);
			Assert.Equal(1105959, BootFlags[201]);
			Assert.Equal(99, BootFlags[301]);
			// Slots 300 and 400 hold the same defaults as stage 1's time and shot records.
			Assert.Equal(1105959, BootFlags[300]);
			Assert.Equal(99, BootFlags[400]);
			Assert.Equal(64, BootFlags[60]);
		}

		[Fact]
		public void SaveDataRoundTripsAndMissingFileKeepsBuffer()
		{
			Boot();
			// A negative value and int.MaxValue check that all 32 bits of each int survive the
			// file.
			int[] data = { 1, -2, 1105959, int.MaxValue };
			SaveDataSet("roundtrip.dat", data);
			int[] back = new int[4];
			Assert.Equal(0, SaveDataGet("roundtrip.dat", back));
			Assert.Equal(data, back);
			int[] kept = { 7, 8 };
			// A missing file returns 1 and leaves the buffer as it was, while success returned 0.
			Assert.Equal(1, SaveDataGet("missing.dat", kept));
			Assert.Equal(new[] { 7, 8 }, kept);
			// Deleted so that later tests start without the file, since Boot clears /Documents
			// only once.
			File.Delete("/Documents/roundtrip.dat");
		}

		[Fact]
		public void SineTableGivesQuarterTurns()
		{
			Assert.Equal(0, funcSin(0));
			Assert.Equal(65536, funcSin(90));
			Assert.Equal(0, funcSin(180));
			Assert.Equal(-65536, funcSin(270));
			Assert.Equal(65536, funcCos(0));
			Assert.Equal(0, funcCos(90));
			Assert.Equal(-65536, funcCos(180));
			Assert.Equal(0, funcCos(270));
			Assert.Equal(65536, funcCos(-360));
			// 65536 × sin 45° ≈ 46341.
			Assert.InRange(funcSin(45), 46300, 46400);
			Assert.InRange(funcSin(-90), -65536, -65500);
		}

		[Fact]
		public void EveryAtlasKeyIsPackedInsideItsImage()
		{
			Boot();
			foreach (int scene in new[] { 1, 2, 3, 6, 7, 4 }) {
				Set_Scene(scene);
				for (int index = 0; index < 256; index++) {
					// With every field at -1, a key that returns an atlas but fills in nothing
					// fails the w > 0 check.
					UnifiedTextureInfo info = new UnifiedTextureInfo(-1, -1, -1, -1);
					int atlas = get_packtexture(index, ref info);
					if (atlas == 0) continue;
					Assert.True(info.w > 0, "scene " + scene + " index " + index + " has no atlas entry");
					var image = new Sce.PlayStation.Core.Graphics.Texture2D("/Application/Content/image/boot" + (atlas - 112) + ".png", false, Sce.PlayStation.Core.Graphics.PixelFormat.None);
					// A right edge of tex_x + w up to Width is the last column the entry may
					// reach.
					Assert.InRange(info.tex_x + info.w, 1, image.Width);
					Assert.InRange(info.tex_y + info.h, 1, image.Height);
				}
			}
			// Set_Scene changed the scene, so the tests that follow need the title restored.
			Title();
		}
	}
}
