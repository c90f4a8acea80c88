/*
 * Holds one named value of one of seven kinds: string, int, long, bool, byte array, KeyInfo or
 * MouseInfo. Each kind has its own field, and ValueType records which one was filled. A
 * constructor sets the name, the matching field and the kind, while the other fields keep their
 * initial values. Reading a property of another kind therefore returns that default instead of
 * failing.
 */
using System;

namespace Com.Beltetro.RD.TotalInput 
{
	/// <summary>
	/// Parsed data value structure
	/// </summary>
	public class ParsedValue 
	{
		/// <summary>
		/// Enumeration to types of data
		/// </summary>
		public enum ValueTypes
		{
			/// <summary>
			/// Every constructor sets another kind; an object has None only if GetValueType is set
			/// to it afterwards.
			/// </summary>
			None,
			String,
			Int,
			/// <summary>
			/// LocalParser stores window handles and CHARINT values with this kind.
			/// </summary>
			Long,
			Bool,
			/// <summary>
			/// The byte array is kept by reference, and ValueBYTEA returns that same array.
			/// </summary>
			ByteA,
			KeyInfo,
			MouseInfo
		}

		string NameValue="";
		string STRValue="";
		int INTValue=0;
		long LONGValue=0;
		bool BOOLValue=false;
		byte[] BYTEAValue=null;
		KeyInfo KEYIValue=new KeyInfo();
		MouseInfo MOUSEIValue=new MouseInfo();

		ValueTypes ValueType = ValueTypes.None;
		 
		public ParsedValue(string ValueName, KeyInfo Value)
		{
			ValueType=ValueTypes.KeyInfo;
			Name=ValueName;
			ValueKEYI=Value;
			
		}
		
		public ParsedValue(string ValueName, MouseInfo Value)
		{
			ValueType=ValueTypes.MouseInfo;
			Name=ValueName;
			ValueMOUSEI=Value;
			
		}
		public ParsedValue(string ValueName, byte[] Value)
		{
			ValueType=ValueTypes.ByteA;
			Name=ValueName;
			ValueBYTEA=Value;
			
		}
		public ParsedValue(string ValueName, string Value)
		{
			ValueType=ValueTypes.String;
			Name=ValueName;
			ValueSTR=Value;
		}
		public ParsedValue(string ValueName, int Value)
		{
			ValueType=ValueTypes.Int;
			Name=ValueName;
			ValueINT=Value;
		}
		public ParsedValue(string ValueName, long Value)
		{
			ValueType=ValueTypes.Long;
			Name=ValueName;
			ValueLONG=Value;
		}
		public ParsedValue(string ValueName, bool Value)
		{
			ValueType=ValueTypes.Bool;
			Name=ValueName;
			ValueBOOL=Value;
		}
		
		/// <summary>
		/// The data type of Value
		/// </summary>
		public ValueTypes GetValueType 
		{
			get
			{
			return ValueType;
			}
			// The setter changes only the tag, not any stored field, so after a change the tag and
			// the filled field can disagree.
			set
			{
				ValueType=value;
			}
		}
		
		/// <summary>
		/// The name of value
		/// </summary>
		public string Name 
		{
			get
			{
				return NameValue;
			}
			set
			{
				NameValue=value;
			}
		}

		/// <summary>
		/// Keyboard value
		/// </summary>
		public KeyInfo ValueKEYI
		{
			get
			{
				return KEYIValue;
			}
			set
			{
				KEYIValue=value;
			}
		}
		/// <summary>
		/// Mouse value
		/// </summary>
		public MouseInfo ValueMOUSEI
		{
			get
			{
				return MOUSEIValue;
			}
			set
			{
				MOUSEIValue=value;
			}
		}
		/// <summary>
		/// byte[] value
		/// </summary>
		public byte[] ValueBYTEA
		{
			get
			{
				return BYTEAValue;
			}
			set
			{
				BYTEAValue=value;
			}
		}
		/// <summary>
		/// string value
		/// </summary>
		public string ValueSTR
		{
			get
			{
				return STRValue;
			}
			set
			{
				STRValue=value;
			}
		}
		/// <summary>
		/// int value
		/// </summary>
		public int ValueINT
		{
			get
			{
				return INTValue;
			}
			set
			{
				INTValue=value;
			}
		}
		/// <summary>
		/// Long value
		/// </summary>
		public long ValueLONG
		{
			get
			{
				return LONGValue;
			}
			set
			{
				LONGValue=value;
			}
		}
		/// <summary>
		/// Bool value
		/// </summary>
		public bool ValueBOOL
		{
			get
			{
				return BOOLValue;
			}
			set
			{
				BOOLValue=value;
			}
		}

	}
}
