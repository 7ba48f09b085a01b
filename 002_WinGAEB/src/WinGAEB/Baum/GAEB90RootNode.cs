/*
 * Holds the root of a parsed node tree and answers header questions about it by searching its
 * children. Each query method finds the first child of type BeginnLV, then the first of that
 * node's children with a given two-digit line type such as "01" or "08", and forwards to the
 * matching method of that line node. A missing step along this path yields null, false or an empty
 * default instead of an exception. The root also stores a data-type number and a mask string, and
 * Serialize turns the whole object into XML text with XmlSerializer. LineCounter is a separate
 * zero-based counter that only moves forward.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace WinGAEB.Baum
{
/// <summary>
/// Root of the tree, constructed with node type Root; every query method below starts from its
/// children.
/// </summary>
public class GAEB90RootNode : GAEB90Node
{
	/// <summary>
	/// Numeric type stored on the root; DP falls back to it, formatted as decimal text, when no
	/// usable BeginnLV node exists.
	/// </summary>
	private int _daType;
	private string _ozMask;

	[XmlIgnore]
	int _nZA11file;
	[XmlIgnore]
	int _nZA21file;

	public GAEB90RootNode() : base(TNode.Root)
	{
	}

	public int DaType
	{
		get { return _daType; }
		set { _daType = value; }
	}
	/// <summary>
	/// Stored value only; the OZMask method below reads the mask from the line-00 node and does not
	/// use this property.
	/// </summary>
	public string OzMask
	{
		get { return _ozMask; }
		set { _ozMask = value; }
	}
	/// <summary>
	/// Excluded from XML output by XmlIgnore, so Serialize drops these counters and a deserialized
	/// root has them at zero.
	/// </summary>
	[XmlIgnore]
	public int NZA11file
	{
		get { return _nZA11file; }
		set { _nZA11file = value; }
	}
	[XmlIgnore]
	public int NZA21file
	{
		get { return _nZA21file; }
		set { _nZA21file = value; }
	}

	/// <summary>
	/// Serializes the runtime type, so a subclass is written with its own public members. The
	/// stream is rewound before reading because Serialize leaves its position at the end; without
	/// the Seek the reader would return an empty string.
	/// </summary>
	public virtual string Serialize()
	{

		XmlSerializer s = new System.Xml.Serialization.XmlSerializer(this.GetType());

		System.IO.MemoryStream stream = new System.IO.MemoryStream();
		s.Serialize(stream, this);

		stream.Seek(0, SeekOrigin.Begin);

		StreamReader reader = new StreamReader(stream);

		return reader.ReadToEnd();
	}


	public string Currency()
	{
		string result = null;
		if (this.Children != null)
		{
			// Find returns only the first match, so when several BeginnLV nodes exist, no query
			// here ever looks at the later ones.
			GAEB90Node vergabe = this.Children.Find(delegate(GAEB90Node node) { return node.Type == TNode.BeginnLV; });
			if (vergabe != null && vergabe.Children != null)
			{
				GAEB90Node zeile08 = vergabe.Children.Find(delegate(GAEB90Node node) { return node.LineType == "08"; });
				if (zeile08 != null)
				{
					result = zeile08.Currency();
				}
			}
		}

		return result;
	}
	/// <summary>
	/// Same lookup path as Currency, forwarding to the long form on the line-08 node.
	/// </summary>
	public string CurrencyLong()
	{
		string result = null;

		if (this.Children != null)
		{
			GAEB90Node vergabe = this.Children.Find(delegate(GAEB90Node node) { return node.Type == TNode.BeginnLV; });
			if (vergabe != null && vergabe.Children != null)
			{
				GAEB90Node zeile08 = vergabe.Children.Find(delegate(GAEB90Node node) { return node.LineType == "08"; });
				if (zeile08 != null)
				{
					result = zeile08.CurrencyLong();
				}
			}
		}

		return result;
	}

	/// <summary>
	/// LVName, LVDate, OpenDate, OpenTime and EvalEnd all read from the first line-01 node and
	/// return null when any node on the path is missing.
	/// </summary>
	public string LVName()
	{
		string result = null;

		if (this.Children != null)
		{
			GAEB90Node vergabe = this.Children.Find(delegate(GAEB90Node node) { return node.Type == TNode.BeginnLV; });
			if (vergabe != null && vergabe.Children != null)
			{
				GAEB90Node zeile01 = vergabe.Children.Find(delegate(GAEB90Node node) { return node.LineType == "01"; });
				if (zeile01 != null)
				{
					result = zeile01.LVName();
				}
			}
		}
		return result;
	}

	public List<string> ProjNames()
	{
		List<string> result = null;

		if (this.Children != null)
		{
			GAEB90Node vergabe = this.Children.Find(delegate(GAEB90Node node) { return node.Type == TNode.BeginnLV; });
			if (vergabe != null && vergabe.Children != null)
			{
				List<GAEB90Node> zeilen02 = vergabe.Children.FindAll(delegate(GAEB90Node node) { return node.LineType == "02"; });
				// FindAll returns an empty list rather than null, so this branch runs whenever the
				// BeginnLV node has children.
				if (zeilen02 != null)
				{
					result = new List<string>();
					foreach (GAEB90Node zeile02 in zeilen02)
					{
						if (zeile02 != null)
						{
							string projName = zeile02.ProjName();
							if (projName != null)
							{
								result.Add(projName);
							}
						}
					}
				}
			}
		}
		return result;
	}

	public string LVDate()
	{
		string result = null;

		if (this.Children != null)
		{
			GAEB90Node vergabe = this.Children.Find(delegate(GAEB90Node node) { return node.Type == TNode.BeginnLV; });
			if (vergabe != null && vergabe.Children != null)
			{
				GAEB90Node zeile01 = vergabe.Children.Find(delegate(GAEB90Node node) { return node.LineType == "01"; });
				if (zeile01 != null)
				{
					result = zeile01.LVDate();
				}
			}
		}
		return result;
	}

	public string OwnAddress()
	{
		string result = null;

		if (this.Children != null)
		{
			GAEB90Node vergabe = this.Children.Find(delegate(GAEB90Node node) { return node.Type == TNode.BeginnLV; });
			if (vergabe != null && vergabe.Children != null)
			{
				GAEB90Node zeile03 = vergabe.Children.Find(delegate(GAEB90Node node) { return node.LineType == "03"; });
				if (zeile03 != null)
				{
					result = zeile03.OwnAddress();
				}
			}
		}
		return result;
	}

	public string CtrAddress()
	{
		string result = null;

		if (this.Children != null)
		{
			GAEB90Node vergabe = this.Children.Find(delegate(GAEB90Node node) { return node.Type == TNode.BeginnLV; });
			if (vergabe != null && vergabe.Children != null)
			{
				GAEB90Node zeile04 = vergabe.Children.Find(delegate(GAEB90Node node) { return node.LineType == "04"; });
				if (zeile04 != null)
				{
					result = zeile04.CtrAddress();
				}
			}
		}
		return result;
	}

	public string OpenDate()
	{
		string result = null;

		if (this.Children != null)
		{
			GAEB90Node vergabe = this.Children.Find(delegate(GAEB90Node node) { return node.Type == TNode.BeginnLV; });
			if (vergabe != null && vergabe.Children != null)
			{
				GAEB90Node zeile01 = vergabe.Children.Find(delegate(GAEB90Node node) { return node.LineType == "01"; });
				if (zeile01 != null)
				{
					result = zeile01.OpenDate();
				}
			}
		}
		return result;
	}

	public string OpenTime()
	{
		string result = null;

		if (this.Children != null)
		{
			GAEB90Node vergabe = this.Children.Find(delegate(GAEB90Node node) { return node.Type == TNode.BeginnLV; });
			if (vergabe != null && vergabe.Children != null)
			{
				GAEB90Node zeile01 = vergabe.Children.Find(delegate(GAEB90Node node) { return node.LineType == "01"; });
				if (zeile01 != null)
				{
					result = zeile01.OpenTime();
				}
			}
		}
		return result;
	}

	public string EvalEnd()
	{
		string result = null;

		if (this.Children != null)
		{
			GAEB90Node vergabe = this.Children.Find(delegate(GAEB90Node node) { return node.Type == TNode.BeginnLV; });
			if (vergabe != null && vergabe.Children != null)
			{
				GAEB90Node zeile01 = vergabe.Children.Find(delegate(GAEB90Node node) { return node.LineType == "01"; });
				if (zeile01 != null)
				{
					result = zeile01.EvalEnd();
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Reads from the first line-00 node; DP and Lots use the same node.
	/// </summary>
	public string OZMask()
	{
		string result = null;

		if (this.Children != null)
		{
			GAEB90Node vergabe = this.Children.Find(delegate(GAEB90Node node) { return node.Type == TNode.BeginnLV; });
			if (vergabe != null && vergabe.Children != null)
			{
				GAEB90Node zeile00 = vergabe.Children.Find(delegate(GAEB90Node node) { return node.LineType == "00"; });
				if (zeile00 != null)
				{
					result = zeile00.OZMask();
				}
			}
		}
		return result;
	}

	public string DP()
	{
		string result = null;

		if (this.Children != null)
		{
			GAEB90Node vergabe = this.Children.Find(delegate(GAEB90Node node) { return node.Type == TNode.BeginnLV; });
			if (vergabe != null && vergabe.Children != null)
			{
				GAEB90Node zeile00 = vergabe.Children.Find(delegate(GAEB90Node node) { return node.LineType == "00"; });
				if (zeile00 != null)
				{
					result = zeile00.DP();
				}
			}
			else
			{
				result = String.Format("{0:D}", _daType);
			}
		}

		return result;
	}

	/// <summary>
	/// False when any node on the path is missing.
	/// </summary>
	public bool Lots()
	{
		bool result = false;

		if (this.Children != null)
		{
			GAEB90Node vergabe = this.Children.Find(delegate(GAEB90Node node) { return node.Type == TNode.BeginnLV; });
			if (vergabe != null && vergabe.Children != null)
			{
				GAEB90Node zeile00 = vergabe.Children.Find(delegate(GAEB90Node node) { return node.LineType == "00"; });
				if (zeile00 != null)
				{
					result = zeile00.Lots();
				}
			}
		}
		return result;
	}

	public WinGAEB.PriceSplitNames PriceSplitInfo()
	{
		WinGAEB.PriceSplitNames result = null;
		int c = 0;


		GAEB90Node zeile06 = null;
		if (this.Children != null)
		{
			GAEB90Node vergabe = this.Children.Find(delegate(GAEB90Node node) { return node.Type == TNode.BeginnLV; });
			if (vergabe != null && vergabe.Children != null)
			{
				zeile06 = vergabe.Children.Find(delegate(GAEB90Node node) { return node.LineType == "06"; });
				if (zeile06 != null)
				{
					c = zeile06.PriceSplitCount();
				}
				else
				{
					c = 0;
				}
			}
		}
		// c can only exceed 1 when zeile06 was found, so the calls below never reach a null line
		// node.
		if (c > 1)
		{
			result = new WinGAEB.PriceSplitNames(c);
			result.Names[0] = zeile06.PriceSplitName1();
			result.Names[1] = zeile06.PriceSplitName2();
			// Counts above 4 still copy only four names.
			if (c > 2)
			{
				result.Names[2] = zeile06.PriceSplitName3();
				if (c > 3)
				{
					result.Names[3] = zeile06.PriceSplitName4();
				}
			}
		}
		else
		{
			result = new WinGAEB.PriceSplitNames();
		}

		return result;
	}
}
/// <summary>
/// Counter that starts at zero; the private setter leaves Increase as the only way to change it
/// from outside.
/// </summary>
public class LineCounter
{
	private int _line;

	public int Line
	{
		get { return _line; }
		private set { _line = value; }
	}

	public void Increase() 
	{
		Line++;
	}

	public LineCounter()
	{
		_line = 0;
	}
}
}
