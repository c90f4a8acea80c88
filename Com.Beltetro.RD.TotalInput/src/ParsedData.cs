using System;
using System.Collections;
using System.Windows.Forms;

namespace Com.Beltetro.RD.TotalInput 
{
	/// <summary>
	/// Parsed data structure
	/// </summary>
	public class ParsedData
	{
		/// <summary>
		/// A message type plus an ordered list of ParsedValue entries. Names may repeat and
		/// insertion order is kept, so callers address entries by index.
		/// </summary>
		XMLMessageType XMLType = XMLMessageType.Unknown ;
		ArrayList PrivateValues = new ArrayList() ;

		public ParsedData(XMLMessageType XMLType)
		{
			// Set at construction but can be changed later through Type.
			Type=XMLType;
		}
		
		/// <summary>
		/// Add a keyboard item
		/// </summary>
		/// <returns>The index of item</returns>
		public int Add( string Name,KeyInfo Value ) 
		{
			PrivateValues.Add(new ParsedValue(Name ,Value)); 
			// The index of the new entry. For example, the third Add on an empty list returns 2.
			return PrivateValues.Count-1; 
		}

		/// <summary>
		/// Add a mouse item
		/// </summary>
		/// <returns>The index of item</returns>
		public int Add( string Name,MouseInfo Value ) 
		{
			PrivateValues.Add(new ParsedValue(Name ,Value)); 
			return PrivateValues.Count-1; 
		}
		
		/// <summary>
		/// Add byte[] item
		/// </summary>
		/// <returns>The index of item</returns>
		public int Add( string Name,byte[] Value ) 
		{
			PrivateValues.Add(new ParsedValue(Name ,Value)); 
			return PrivateValues.Count-1; 
		}
				
		/// <summary>
		/// Add string value
		/// </summary>
		/// <returns>The index of added value</returns>
		public int Add(string Name,string Value) 
		{
			PrivateValues.Add(new ParsedValue(Name ,Value)); 
			return PrivateValues.Count-1; 
		}
		/// <summary>
		/// Add int value
		/// </summary>
		/// <returns>The index of added value</returns>
		public int Add(string Name,int Value) 
		{
			PrivateValues.Add(new ParsedValue(Name ,Value)); 
			return PrivateValues.Count-1; 
		}
		
		/// <summary>
		/// Add long value
		/// </summary>
		/// <returns>The index of added value</returns>
		public int Add(string Name,long Value) 
		{
			PrivateValues.Add(new ParsedValue(Name ,Value)); 
			return PrivateValues.Count-1; 
		}
		
		/// <summary>
		/// Add bool value
		/// </summary>
		/// <returns>The index of added value</returns>
		public int Add(string Name,bool Value) 
		{
			PrivateValues.Add(new ParsedValue(Name ,Value)); 
			return PrivateValues.Count-1; 
		}

		/// <summary>
		/// Type of parsed data
		/// </summary>
		public XMLMessageType Type
		{
			get
			{
				return XMLType;
			}
			set
			{
				XMLType=value;
			}
		}


		/// <summary>
		/// Get array of all values 
		/// </summary>
		public ArrayList Items
		{
			get
			{
				// Returns the internal list itself, so changes made through it affect this object.
				return PrivateValues;
			}
		}
		
		/// <summary>
		/// Count of values 
		/// </summary>
		public int Count
		{
			get
			{
				return PrivateValues.Count;
			}
		}

		/// <summary>
		/// Delete a item
		/// </summary>
		/// <param name="Index">Item index</param>
		public void Delete(int Index)
		{
			// Later entries shift down by one, so indices obtained earlier no longer match.
			PrivateValues.RemoveAt(Index);
		}

		/// <summary>
		/// Get item with specified index
		/// </summary>
		/// <returns>ParsValue of item</returns>
		public ParsedValue GetItem( int Index )
		{
			// An out-of-range index throws ArgumentOutOfRangeException.
			return (ParsedValue)PrivateValues[Index];
		}
	}
}
