using System;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Energy (key) settings; a saved snapshot also carries the key count and the start of the running
/// refill.
/// </summary>
[Serializable]
public class GameEnergyDescriptor
{
	public int TotalManas = 5;

	/// <summary>
	/// Seconds to refill one key, indexed by the current key count; the last entry covers higher counts.
	/// </summary>
	public int[] RefillTimePerMana = new int[] { 1800, 1800, 1800, 1800, 1800 };

	/// <summary>
	/// Keys held; -1 starts with all keys.
	/// </summary>
	public int Manas = -1;

	/// <summary>
	/// Clock seconds at which the running refill started; 0 means the moment Begin is called.
	/// </summary>
	public double LastRefillTime;

	public string ToXml()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(GameEnergyDescriptor));
		using (StringWriter writer = new StringWriter())
		{
			serializer.Serialize(writer, this);
			return writer.ToString();
		}
	}

	public static GameEnergyDescriptor CreateFromXml(string xml)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(GameEnergyDescriptor));
		using (StringReader reader = new StringReader(xml))
		{
			return (GameEnergyDescriptor)serializer.Deserialize(reader);
		}
	}
}
