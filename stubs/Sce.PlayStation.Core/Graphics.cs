// Stand-in for the console runtime's graphics (Sce.PlayStation.Core.Graphics). It draws nothing:
// it keeps what the game hands it, reads texture sizes from the PNG files, and paces frames
// at 60 per second as the display's vertical sync does.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Sce.PlayStation.Core.Graphics
{
	public enum PixelFormat { None, Rgba }

	public enum MultiSampleMode { None }

	public enum EnableMode { Blend }

	public enum BlendFuncMode { Add }

	public enum BlendFuncFactor { SrcAlpha, OneMinusSrcAlpha }

	public enum DrawMode { Triangles }

	public enum VertexFormat { Float4, UByte4N }

	public enum TextureFilterMode { Nearest }

	public struct TextureFilter
	{
		public TextureFilterMode MagFilter, MinFilter, MipFilter;

		public TextureFilter(TextureFilterMode magFilter, TextureFilterMode minFilter, TextureFilterMode mipFilter)
		{
			MagFilter = magFilter; MinFilter = minFilter; MipFilter = mipFilter;
		}
	}

	public class FrameBuffer
	{
		public int Width { get; }
		public int Height { get; }

		public FrameBuffer(int width, int height) { Width = width; Height = height; }
	}

	public class GraphicsContext
	{
		static readonly long TicksPerFrame = Stopwatch.Frequency / 60;

		readonly FrameBuffer frameBuffer;
		readonly Stopwatch clock = Stopwatch.StartNew();
		long nextFrame;

		bool blend;
		BlendFuncMode blendMode;
		BlendFuncFactor blendSource, blendDestination;
		float[] clearColor = new float[4];
		readonly Texture2D[] textures = new Texture2D[8];
		ShaderProgram shaderProgram;
		readonly VertexBuffer[] vertexBuffers = new VertexBuffer[4];
		int drawnVertices;

		public GraphicsContext(int width, int height, PixelFormat colorFormat, PixelFormat depthFormat, MultiSampleMode multiSampleMode)
		{
			frameBuffer = new FrameBuffer(width, height);
		}

		public FrameBuffer GetFrameBuffer() { return frameBuffer; }

		public void Enable(EnableMode mode) { blend = true; }

		public void SetBlendFunc(BlendFuncMode mode, BlendFuncFactor source, BlendFuncFactor destination)
		{
			blendMode = mode; blendSource = source; blendDestination = destination;
		}

		public void SetClearColor(float r, float g, float b, float a) { clearColor = new[] { r, g, b, a }; }

		public void Clear() { drawnVertices = 0; }

		public void SetTexture(int index, Texture2D texture) { textures[index] = texture; }

		public void SetShaderProgram(ShaderProgram program) { shaderProgram = program; }

		public void SetVertexBuffer(int index, VertexBuffer buffer) { vertexBuffers[index] = buffer; }

		public void DrawArrays(DrawMode mode, int first, int count) { drawnVertices += count; }

		/// <summary>Waits for the next 1/60 s tick; a frame that ran late starts the count anew.</summary>
		public void SwapBuffers()
		{
			nextFrame += TicksPerFrame;
			long now = clock.ElapsedTicks;
			if (nextFrame < now) { nextFrame = now; return; }
			long wait = (nextFrame - now) * 1000 / Stopwatch.Frequency;
			if (wait > 0) Thread.Sleep((int)wait);
			while (clock.ElapsedTicks < nextFrame) Thread.SpinWait(100);
		}
	}

	public class Texture2D : IDisposable
	{
		public int Width { get; }
		public int Height { get; }
		TextureFilter filter;
		bool disposed;

		/// <summary>Opens a PNG file (a missing one throws) and reads its size from the IHDR chunk.</summary>
		public Texture2D(string filename, bool mipmap, PixelFormat format)
		{
			// Only the 24-byte header is read: the signature check and the big-endian IHDR width
			// and height. No pixels are decoded or kept, unlike the runtime's Texture2D, which
			// loads the image for drawing.
			byte[] head = new byte[24];
			using (FileStream fs = File.OpenRead(filename)) {
				if (fs.Read(head, 0, 24) < 24 || head[1] != 'P' || head[2] != 'N' || head[3] != 'G')
					throw new InvalidDataException("not a PNG file: " + filename);
			}
			Width = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
			Height = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
		}

		public void SetFilter(TextureFilter filter) { this.filter = filter; }

		public void Dispose() { disposed = true; }
	}

	public class ShaderProgram
	{
		readonly string[] attributes = new string[16];
		readonly string[] uniforms = new string[16];
		readonly Matrix4[] uniformValues = new Matrix4[16];

		/// <summary>Requires the compiled shader file; a missing one throws.</summary>
		public ShaderProgram(string filename)
		{
			if (!File.Exists(filename)) throw new FileNotFoundException("shader not found", filename);
		}

		public void SetAttributeBinding(int index, string name) { attributes[index] = name; }

		public void SetUniformBinding(int index, string name) { uniforms[index] = name; }

		public void SetUniformValue(int index, ref Matrix4 value) { uniformValues[index] = value; }
	}

	public class VertexBuffer
	{
		readonly int vertexCount, indexCount;
		readonly VertexFormat[] formats;
		Array vertices;
		int vertexCountSet;
		ushort[] indices;

		public VertexBuffer(int vertexCount, int indexCount, params VertexFormat[] formats)
		{
			this.vertexCount = vertexCount; this.indexCount = indexCount; this.formats = formats;
		}

		public void SetIndices(ushort[] indices) { this.indices = (ushort[])indices.Clone(); }

		/// <summary>Keeps a copy of the vertex data and how many vertices of it count.</summary>
		public void SetVertices(Array vertices, int to, int from, int count)
		{
			this.vertices = (Array)vertices.Clone();
			vertexCountSet = count;
		}
	}
}
