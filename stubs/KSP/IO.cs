// Stand-in for KSP: KSP.IO, file access in a plug-in's data folder. Not the real game: real files under
// KSPUtil.ApplicationRootPath + "GameData/Brametro/Plugins/PluginData/<assembly of T>/" (created when writing).
// A missing file to read throws KSP.IO.IOException.
using System;
using System.IO;

namespace KSP.IO
{
	public class IOException : Exception
	{
		public IOException(string message) : base(message) { }
	}

	public static class File
	{
		internal static string PathFor<T>(string file, bool write)
		{
			string dir = KSPUtil.ApplicationRootPath + "GameData/Brametro/Plugins/PluginData/" + typeof(T).Assembly.GetName().Name + "/";
			if (write) Directory.CreateDirectory(dir);
			string path = dir + file;
			if (!write && !System.IO.File.Exists(path)) throw new IOException("File not found: " + path);
			return path;
		}

		public static bool Exists<T>(string file) { try { PathFor<T>(file, false); return true; } catch (IOException) { return false; } }
		public static byte[] ReadAllBytes<T>(string file) { return System.IO.File.ReadAllBytes(PathFor<T>(file, false)); }
	}

	public class TextReader : IDisposable
	{
		StreamReader reader;
		TextReader(string path) { reader = new StreamReader(path); }

		public static TextReader CreateForType<T>(string filename) { return new TextReader(File.PathFor<T>(filename, false)); }
		public int Peek() { return reader.Peek(); }
		public string ReadLine() { return reader.ReadLine(); }
		public void Close() { reader.Close(); }
		public void Dispose() { reader.Dispose(); }
	}

	public class TextWriter
	{
		StreamWriter writer;
		TextWriter(string path) { writer = new StreamWriter(path); }

		public static TextWriter CreateForType<T>(string filename) { return new TextWriter(File.PathFor<T>(filename, true)); }
		public void WriteLine(object value) { writer.WriteLine(value); }
		public void Flush() { writer.Flush(); }
		public void Close() { writer.Close(); }
		public void Dispose() { writer.Dispose(); }
	}
}
