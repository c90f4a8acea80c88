/*
 * Checks how ClientX250Intelect turns incoming XML into ParsedData, how its message classification
 * sets IsClientConnected, and how its wrappers build outgoing XML. Some cases feed wrapper output
 * back through LocalParser, so both directions must agree on element names and item order.
 */
using System;
using System.Text;
using System.Xml;
using Com.Beltetro.RD.TotalInput;
using Xunit;

public class ParserTests
{
	/// <summary>
	/// xUnit builds a new ParserTests for each test, so the connection flag and the last
	/// transaction id start fresh every time.
	/// </summary>
	ClientX250Intelect Client = new ClientX250Intelect();

	[Fact]
	public void ActiveWindowsListGivesEachTitleWithItsHandle()
	{
		string Xml = "<?xml version=\"1.0\"?><ACTIVEWINDOWSLIST><WINDOW><TITLE>Doc1</TITLE><WHDL>1234</WHDL></WINDOW>"
			+ "<WINDOW><TITLE>Mail</TITLE><WHDL>77</WHDL></WINDOW></ACTIVEWINDOWSLIST>";
		ParsedData Data = Client.LocalParser(Xml);
		Assert.Equal(XMLMessageType.ActiveApplicationList, Data.Type);
		Assert.Equal(2, Data.Count);
		Assert.Equal("Doc1", Data.GetItem(0).Name);
		// The title goes into Name and the WHDL text is parsed into ValueLONG, so 1234 becomes
		// 1234L.
		Assert.Equal(1234L, Data.GetItem(0).ValueLONG);
		Assert.Equal("Mail", Data.GetItem(1).Name);
		Assert.Equal(77L, Data.GetItem(1).ValueLONG);
	}

	[Fact]
	public void ErrorTransactionAndKeyboardValuesAreCollected()
	{
		ParsedData Error = Client.LocalParser("<ERRORMESSAGE><MESSAGETEXT>Disk full</MESSAGETEXT></ERRORMESSAGE>");
		Assert.Equal(XMLMessageType.ErrorMessage, Error.Type);
		Assert.Equal("Disk full", Error.GetItem(0).ValueSTR);

		ParsedData End = Client.LocalParser("<ENDTRANSACTION><TRANSACTIONID>abc</TRANSACTIONID></ENDTRANSACTION>");
		Assert.Equal(XMLMessageType.EndTransaction, End.Type);
		Assert.Equal(GlobalVariables.XML_TRANSACTION_ID, End.GetItem(0).Name);
		Assert.Equal("abc", End.GetItem(0).ValueSTR);

		ParsedData Key = Client.LocalParser("<KEYBOARD><SHIFT>True</SHIFT><ALT>False</ALT><KEYCODE>A</KEYCODE><CHARINT>65</CHARINT><CHAR>A</CHAR></KEYBOARD>");
		Assert.Equal(XMLMessageType.Keyboard, Key.Type);
		// Five elements give four items: ALT is not collected, and the rest keep document order
		// Shift, KeyCode, CharInt, Char.
		Assert.Equal(4, Key.Count);
		Assert.Equal("True", Key.GetItem(0).ValueSTR);
		Assert.Equal("A", Key.GetItem(1).ValueSTR);
		Assert.Equal(65L, Key.GetItem(2).ValueLONG);
		Assert.Equal("A", Key.GetItem(3).ValueSTR);
	}

	[Fact]
	public void ConnectionMessagesSetTheConnectionStatus()
	{
		// GetXMLType both classifies the text and updates IsClientConnected.
		Assert.Equal(XMLMessageType.Connected, Client.GetXMLType("<CONNECTED/>"));
		Assert.True(Client.IsClientConnected);
		Assert.Equal(XMLMessageType.ServerShutdown, Client.GetXMLType("<ServerShutdown/>"));
		Assert.False(Client.IsClientConnected);
		// The client is reconnected first so that the next assertion shows DISCONNECTED, read
		// through LocalParser, clearing the flag.
		Client.GetXMLType("<CONNECTED/>");
		Assert.Equal(XMLMessageType.Disconnected, Client.LocalParser("<DISCONNECTED/>").Type);
		Assert.False(Client.IsClientConnected);
	}

	[Fact]
	public void MalformedOrUnknownXmlIsUnknown()
	{
		// An unclosed tag is Unknown to GetXMLType but null from LocalParser. A non-numeric WHDL
		// also yields null, while a well-formed unknown root yields data of type Unknown.
		Assert.Equal(XMLMessageType.Unknown, Client.GetXMLType("<ACTIVEWINDOWSLIST"));
		Assert.Null(Client.LocalParser("<ACTIVEWINDOWSLIST"));
		Assert.Null(Client.LocalParser("<ACTIVEWINDOWSLIST><TITLE>Doc1</TITLE><WHDL>x</WHDL></ACTIVEWINDOWSLIST>"));
		Assert.Equal(XMLMessageType.Unknown, Client.LocalParser("<OTHER><TITLE>Doc1</TITLE></OTHER>").Type);
	}

	[Fact]
	public void WrappersGiveEachItemItsOwnWholeDocument()
	{
		ParsedData Mice = new ParsedData(XMLMessageType.Mouse);
		MouseInfo Mouse = new MouseInfo();
		Mouse.AX = 100; Mouse.AY = 200; Mouse.LeftButton = true;
		Mice.Add(GlobalVariables.XML_MOUSE, Mouse);
		Mouse = new MouseInfo();
		Mouse.AX = 5; Mouse.AY = 6;
		Mice.Add(GlobalVariables.XML_MOUSE, Mouse);
		ParsedData MouseXml = Client.MouseXMLWraper(Mice);
		// Two mouse items give two separate documents; item 1 belongs to the second mouse, whose
		// unset LeftButton is written as "False".
		Assert.Equal(2, MouseXml.Count);
		XmlDocument Second = new XmlDocument();
		Second.LoadXml(Encoding.UTF8.GetString(MouseXml.GetItem(1).ValueBYTEA));
		Assert.Equal("5", Second.SelectSingleNode("MOUSE/MOUSEX").InnerText);
		Assert.Equal("False", Second.SelectSingleNode("MOUSE/LEFTBUTTON").InnerText);

		ParsedData Keys = new ParsedData(XMLMessageType.Keyboard);
		KeyInfo Key = new KeyInfo();
		Key.KeyCode = "Return"; Key.CharInt = 13; Key.Char = "x"; Key.Shift = true;
		Keys.Add(GlobalVariables.XML_KEYBOARD, Key);
		Key = new KeyInfo();
		Key.KeyCode = "A"; Key.CharInt = 97; Key.Char = "a";
		Keys.Add(GlobalVariables.XML_KEYBOARD, Key);
		ParsedData KeyXml = Client.KeyXMLWraper(Keys);
		Assert.Equal(2, KeyXml.Count);
		ParsedData First = Client.LocalParser(Encoding.UTF8.GetString(KeyXml.GetItem(0).ValueBYTEA));
		Assert.Equal("True", First.GetItem(0).ValueSTR);
		Assert.Equal("Return", First.GetItem(1).ValueSTR);
		ParsedData Last = Client.LocalParser(Encoding.UTF8.GetString(KeyXml.GetItem(1).ValueBYTEA));
		// Shift was never set on the second key, so it reads back "False".
		Assert.Equal("False", Last.GetItem(0).ValueSTR);
		Assert.Equal("A", Last.GetItem(1).ValueSTR);
		Assert.Equal(97L, Last.GetItem(2).ValueLONG);
		Assert.Equal("a", Last.GetItem(3).ValueSTR);
	}

	[Fact]
	public void EachStartTransactionGetsANewIdThatItsEndRepeats()
	{
		// Each start makes a new non-empty GUID, and the end repeats the most recent one, here
		// Second.
		string First = TransactionId(XMLMessageType.StartTransaction);
		string Second = TransactionId(XMLMessageType.StartTransaction);
		Assert.NotEqual(Guid.Empty, new Guid(First));
		Assert.NotEqual(Guid.Empty, new Guid(Second));
		Assert.NotEqual(First, Second);
		Assert.Equal(Second, TransactionId(XMLMessageType.EndTransaction));
	}

	string TransactionId(XMLMessageType Type)
	{
		// Round-trips the wrapper's bytes through LocalParser and returns the transaction id,
		// which is item 0.
		ParsedData Data = Client.LocalParser(Encoding.UTF8.GetString(Client.TransactionXMLWraper(Type)));
		Assert.Equal(Type, Data.Type);
		return Data.GetItem(0).ValueSTR;
	}
}
