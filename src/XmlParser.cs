using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads and writes a List of T as one XML file with XmlSerializer (mod files hold a list of
/// ModContentData). T needs public fields and a parameterless constructor.
/// </summary>
public static class XmlParser
{
	/// <summary>
	/// Reads the list stored at path. relative: path is under Application.persistentDataPath
	/// (the mod loaders pass full paths from Directory.GetFiles, so false). emptyIfMissing: a
	/// missing file gives an empty list instead of an error.
	/// </summary>
	public static List<T> Read<T>(string path, bool relative, bool emptyIfMissing)
	{
		if (relative)
			path = Path.Combine(Application.persistentDataPath, path);
		if (emptyIfMissing && !File.Exists(path))
			return new List<T>();
		using (FileStream stream = File.OpenRead(path))
		{
			return (List<T>)new XmlSerializer(typeof(List<T>)).Deserialize(stream);
		}
	}

	/// <summary>
	/// Writes items to path. indent: one element per line, readable by hand. overwrite: an
	/// existing file is replaced (saving an edited mod), otherwise it is left as it is.
	/// relative: path is under Application.persistentDataPath.
	/// </summary>
	public static void Write<T>(List<T> items, string path, bool indent, bool overwrite, bool relative)
	{
		if (relative)
			path = Path.Combine(Application.persistentDataPath, path);
		if (!overwrite && File.Exists(path))
			return;
		using (XmlWriter writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = indent }))
		{
			new XmlSerializer(typeof(List<T>)).Serialize(writer, items);
		}
	}
}
