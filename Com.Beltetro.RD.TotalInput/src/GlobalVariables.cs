/*
 * Holds the upper-case element names used both to write and to read the XML messages, together
 * with the small types those messages carry. ClientX250Intelect derives from GlobalVariables to
 * use the constants unqualified and compares upper-cased element names against them, so they must
 * stay upper case.
 */
using System;
using System.Windows.Forms;

namespace Com.Beltetro.RD.TotalInput 
{
	public class GlobalVariables
	{
		//XML STRINGS
		public const string XML_ACTIVE_WINDOWS_LIST="ACTIVEWINDOWSLIST";
		public const string XML_KEYBOARD="KEYBOARD";
		public const string XML_TITLE="TITLE";
		public const string XML_WHDL="WHDL";
		public const string XML_WINDOW="WINDOW";
		public const string XML_SHIFT="SHIFT";
		public const string XML_ALT="ALT";
		public const string XML_CONTROL="CONTROL";
		public const string XML_KEY_CODE="KEYCODE";
		public const string XML_CHARINT="CHARINT";
		public const string XML_CHAR="CHAR";
		public const string XML_CONNECTED="CONNECTED";
		public const string XML_DISCONNECTED="DISCONNECTED";
		public const string XML_ERROR_MESSAGE="ERRORMESSAGE";
		public const string XML_SERVER_SHUTDOWN="SERVERSHUTDOWN";
		public const string XML_START_TRANSACTION="STARTTRANSACTION";
		public const string XML_END_TRANSACTION="ENDTRANSACTION";
		public const string XML_TRANSACTION_ID="TRANSACTIONID";
		public const string XML_MESSAGE_TEXT="MESSAGETEXT";
		public const string XML_MOUSE="MOUSE";
		public const string XML_MOUSE_X="MOUSEX";
		public const string XML_MOUSE_Y="MOUSEY";
		public const string XML_MOUSE_LEFT_BUTTON="LEFTBUTTON";
		public const string XML_MOUSE_RIGHT_BUTTON="RIGHTBUTTON";
		public const string XML_MOUSE_SCROLL="SCROLL";

		/// <summary>
		/// ClientX250Intelect keeps two of these.
		/// </summary>
		public struct TransactionInfo
		{
			public Guid TransactionID;
			public bool IsInTransaction;
		}
	
	}

	/// <summary>
	/// Kind of a XML message, found by ClientX250Intelect.GetXMLType
	/// </summary>
	public enum XMLMessageType
	{
		/// <summary>
		/// As the first member it is the default value; ParsedData starts with it, and GetXMLType
		/// returns it for unmatched or unreadable input.
		/// </summary>
		Unknown,
		/// <summary>
		/// Set by MouseXMLWraper on its result; GetXMLType never returns it.
		/// </summary>
		Mouse,
		Keyboard,
		StartTransaction,
		EndTransaction,
		ActiveApplicationList,
		Connected,
		Disconnected,
		ErrorMessage,
		ServerShutdown
	}

	/// <summary>
	/// One key, as KeyXMLWraper writes it in a KEYBOARD document
	/// </summary>
	public struct KeyInfo
	{
		public bool Shift;
		public bool Alt;
		public bool Control;
		public string KeyCode;
		/// <summary>
		/// Written as a decimal number by KeyXMLWraper; LocalParser reads it back as a long, not an
		/// int.
		/// </summary>
		public int CharInt;
		public string Char;
	}

	/// <summary>
	/// One pointer state, as MouseXMLWraper writes it in a MOUSE document
	/// </summary>
	public struct MouseInfo
	{
		public int AX;
		public int AY;
		public bool LeftButton;
		public bool RightButton;
		public int Scroll;
	}
}
