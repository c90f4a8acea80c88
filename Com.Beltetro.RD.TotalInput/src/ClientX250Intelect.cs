/*
 * Turns local mouse and key input into XML byte messages, builds start and end transaction
 * messages, and classifies and parses incoming XML strings into ParsedData. The element names come
 * from the GlobalVariables base class. Two pieces of state are shared across calls:
 * ConnectionStatus, which GetXMLType changes when it meets a connect, disconnect or shutdown
 * message, and TransactionStatusOUT, which TransactionXMLWraper updates. LocalParser calls
 * GetXMLType first and then reads the same string a second time. Failures come back as null or
 * XMLMessageType.Unknown rather than as exceptions.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml ;

namespace Com.Beltetro.RD.TotalInput 
{
	/// <summary>
	/// Class to manage conection between PDA and server
	/// </summary>
	public class ClientX250Intelect : GlobalVariables
	{
		/// <summary>
		/// Becomes true when GetXMLType sees a CONNECTED root and false on DISCONNECTED or
		/// SERVERSHUTDOWN; IsClientConnected can also overwrite it.
		/// </summary>
		bool ConnectionStatus=false;
		TransactionInfo TransactionStatusIN = new TransactionInfo();
		/// <summary>
		/// TransactionInfo is a struct, so the assignments in TransactionXMLWraper change this
		/// field in place; the ID of the latest start stays here and is reused by the next end
		/// message.
		/// </summary>
		TransactionInfo TransactionStatusOUT = new TransactionInfo();

		/// <summary>
		/// Contructor
		/// </summary>
		public ClientX250Intelect()
		{
			TransactionStatusIN.IsInTransaction =false;
			TransactionStatusOUT.IsInTransaction =false;
		}

		/// <summary>
		/// Client connect status
		/// </summary>
		public bool IsClientConnected
		{
			get{return ConnectionStatus;} 
			set{ConnectionStatus=value;} 
		}
		
		/// <summary>
		/// Wraps a mouse operation in a XML string
		/// </summary>
		/// <returns>ParsedData in XML format</returns>
		/// <example>Use this function when need encapsulate a X-Mouse is wrap information in xml string, after that
		/// load xml string in ParseData class</example> 
		public  ParsedData MouseXMLWraper(ParsedData Data)
		{
			MemoryStream xmlMainMemStream=null; 
			XmlTextWriter xmlmain=null;
			try
			{
				// One stream and writer serve every item: each item is written as its own complete
				// document, copied out with ToArray, then SetLength(0) empties the stream so the
				// next document does not follow the previous bytes. For example, two input items
				// give a Mouse-typed result with two byte[] entries, both named MESSAGETEXT.
				xmlMainMemStream = new MemoryStream(128);
				xmlmain = new XmlTextWriter(xmlMainMemStream, null);
				MouseInfo mouse;

				ParsedData PrData = new ParsedData(XMLMessageType.Mouse) ;
				for (int i=0;i<Data.Count;i++)
				{
					// The item is read as a MouseInfo whatever its stored kind, so a non-mouse
					// item yields the default MouseInfo values.
					mouse = Data.GetItem(i).ValueMOUSEI ;
					xmlmain.Formatting = Formatting.Indented;
					xmlmain.WriteStartDocument();
					xmlmain.WriteStartElement(XML_MOUSE);
					xmlmain.WriteElementString(XML_MOUSE_X,mouse.AX.ToString());
					xmlmain.WriteElementString(XML_MOUSE_Y, mouse.AY.ToString());
					xmlmain.WriteElementString(XML_MOUSE_LEFT_BUTTON, mouse.LeftButton.ToString());
					xmlmain.WriteElementString(XML_MOUSE_RIGHT_BUTTON, mouse.RightButton.ToString());
					xmlmain.WriteElementString(XML_MOUSE_SCROLL, mouse.Scroll.ToString());
					xmlmain.WriteEndElement();
					xmlmain.WriteEndDocument();
					xmlmain.Flush();
					if (xmlMainMemStream!=null) 
					{
						PrData.Add(XML_MESSAGE_TEXT,xmlMainMemStream.ToArray());
						xmlMainMemStream.SetLength(0);
					}
				}
				return PrData;
			}
			catch
			{
				// Any exception discards the items already wrapped and returns null.
				return null ;
			}
			finally
			{
				if (xmlmain!=null) xmlmain.Close();
				if (xmlMainMemStream!=null) xmlMainMemStream.Close();
			}

		}

		/// <summary>
		/// Wraps a keyboard transaction in a XML string
		/// </summary>
		/// <returns>ParsedData in XML format</returns>
		/// <example>Use this function when need encapsulate a X-Key is wrap information in xml string, after that
		/// load xml string in ParseData class</example> 
		public  ParsedData KeyXMLWraper(ParsedData Data)
		{
			MemoryStream xmlMainMemStream=null; 
			XmlTextWriter xmlmain=null;
			try
			{
				xmlMainMemStream = new MemoryStream(128);
				xmlmain = new XmlTextWriter(xmlMainMemStream, null);
				KeyInfo key;

				ParsedData PrData = new ParsedData(XMLMessageType.Keyboard) ;
				for (int i=0;i<Data.Count;i++)
				{
					// As in MouseXMLWraper, each item becomes one KEYBOARD document; bools are
					// written with ToString, so they appear as True or False.
					key = Data.GetItem(i).ValueKEYI ;
					xmlmain.Formatting = Formatting.Indented;
					xmlmain.WriteStartDocument();
					xmlmain.WriteStartElement(XML_KEYBOARD);
					xmlmain.WriteElementString(XML_SHIFT,key.Shift.ToString());
					xmlmain.WriteElementString(XML_ALT, key.Alt.ToString());
					xmlmain.WriteElementString(XML_CONTROL, key.Control.ToString());
					xmlmain.WriteElementString(XML_KEY_CODE, key.KeyCode);
					xmlmain.WriteElementString(XML_CHARINT, key.CharInt.ToString());
					xmlmain.WriteElementString(XML_CHAR, key.Char);
					xmlmain.WriteEndElement();
					xmlmain.WriteEndDocument();
					xmlmain.Flush();
					if (xmlMainMemStream!=null) 
					{
						PrData.Add(XML_MESSAGE_TEXT,xmlMainMemStream.ToArray());
						xmlMainMemStream.SetLength(0);
					}
				}
				return PrData;
			}
			catch
			{
				return null ;
			}
			finally
			{
				if (xmlmain!=null) xmlmain.Close();
				if (xmlMainMemStream!=null) xmlMainMemStream.Close();
			}

		}

		/// <summary>
		/// Wraps a transaction operation in a XML string
		/// </summary>
		/// <returns>The XML message as bytes</returns>
		/// <example>Use this function when need encapsulate a transaction is wrap information in xml string, after that
		/// load xml string in ParseData class</example> 
		public byte[] TransactionXMLWraper(XMLMessageType Data)
		{
			MemoryStream xmlMainMemStream=null; 
			XmlTextWriter xmlmain=null;
			try
			{
				xmlMainMemStream = new MemoryStream(128);
				xmlmain = new XmlTextWriter(xmlMainMemStream, null);
				string str="";

				// Only these two values change the transaction state; any other value leaves str
				// empty and TransactionStatusOUT untouched.
				switch(Data)
				{
					case XMLMessageType.StartTransaction:
						TransactionStatusOUT.IsInTransaction =true;
						// Each start gets a fresh ID, which the matching end message repeats
						// because the end case keeps TransactionID as it is.
						TransactionStatusOUT.TransactionID=Guid.NewGuid();
						str=XML_START_TRANSACTION;
						break;
					case XMLMessageType.EndTransaction:
						TransactionStatusOUT.IsInTransaction =false;
						str=XML_END_TRANSACTION;
						break;
				}

				xmlmain.Formatting = Formatting.Indented;
				xmlmain.WriteStartDocument();
				xmlmain.WriteStartElement(str);
				xmlmain.WriteElementString(XML_TRANSACTION_ID,TransactionStatusOUT.TransactionID.ToString());
				xmlmain.WriteEndElement();
				xmlmain.WriteEndDocument();
				xmlmain.Flush();
				if (xmlMainMemStream!=null) 
				return (xmlMainMemStream.ToArray()) ;
				else return null;

			}
			catch
			{
				return null ;
			}
			finally
			{
				if (xmlmain!=null) xmlmain.Close();
				if (xmlMainMemStream!=null) xmlMainMemStream.Close();
			}
		}

		/// <summary>
		/// Get a XML message Type
		/// </summary>
		/// <returns>A XMLMessageType item</returns>
		public XMLMessageType GetXMLType(string XMLString)
		{
				try
				{
					XmlParserContext XMLContext = 
						new XmlParserContext(null, null, "",
						XmlSpace.None);

					// This overload parses XMLString as XML content itself, not as a path or URL;
					// with XmlResolver null, no external resource is fetched.
					XmlTextReader xmlMainTxtReader = new XmlTextReader(XMLString, 
						XmlNodeType.Document, XMLContext);
					xmlMainTxtReader.XmlResolver = null;

					// The first element whose upper-cased name matches a constant decides the
					// type, so comparison is case-insensitive. MOUSE is not among the names
					// checked, so a document from MouseXMLWraper comes back as Unknown.
					while (!xmlMainTxtReader.EOF)
					{
						if (xmlMainTxtReader.MoveToContent() ==XmlNodeType.Element)
						{
							if (xmlMainTxtReader.Name.ToUpper()==XML_ACTIVE_WINDOWS_LIST) 
							{
								return XMLMessageType.ActiveApplicationList;
							}
							else if (xmlMainTxtReader.Name.ToUpper()==XML_KEYBOARD) 
							{
								return XMLMessageType.Keyboard;
							}
							else if (xmlMainTxtReader.Name.ToUpper()==XML_CONNECTED) 
							{
								ConnectionStatus=true;
								return XMLMessageType.Connected;
							}
							else if (xmlMainTxtReader.Name.ToUpper()==XML_DISCONNECTED) 
							{
								ConnectionStatus=false;
								return XMLMessageType.Disconnected;
							}
							else if (xmlMainTxtReader.Name.ToUpper()==XML_END_TRANSACTION) 
							{
								return XMLMessageType.EndTransaction;
							}
							else if (xmlMainTxtReader.Name.ToUpper()==XML_ERROR_MESSAGE) 
							{ 
								return XMLMessageType.ErrorMessage;		
							}
							else if (xmlMainTxtReader.Name.ToUpper()==XML_SERVER_SHUTDOWN) 
							{
								ConnectionStatus=false;
								return XMLMessageType.ServerShutdown;
							}
							else if (xmlMainTxtReader.Name.ToUpper()==XML_START_TRANSACTION) 
							{
								return XMLMessageType.StartTransaction;
							}
						}
						// MoveToContent does not move off an element it already sits on, so this
						// Read is what advances past an unmatched element.
						xmlMainTxtReader.Read() ;
					}

					return XMLMessageType.Unknown;
				}
				catch
				{
					// Malformed XML gives Unknown, but only if the error comes before a matching
					// element, because a match returns at once.
					return XMLMessageType.Unknown;
				}
			
		}

		/// <summary>
		/// Parser a XML string
		/// </summary>
		/// <returns>ParsedData object</returns>
		/// <example>This function parser the xml string and return a parsedata object. 
		/// For example when a xml packet is received from server into PDA run this function
		/// to know the content of packet.</example>
		public ParsedData LocalParser(string XMLString)
		{
			string Name ="";

			try
			{
				// GetXMLType reads the whole string first, including its ConnectionStatus side
				// effects; the reader below starts again from the beginning.
				ParsedData ReturnValue = new ParsedData(GetXMLType(XMLString)); 

				XmlParserContext XMLContext = 
					new XmlParserContext(null, null, "",
					XmlSpace.None);

				XmlTextReader xmlMainTxtReader = new XmlTextReader(XMLString, 
					XmlNodeType.Document, XMLContext);
				xmlMainTxtReader.XmlResolver = null;

				// Every path either calls ReadElementString, which consumes the element and its
				// end tag, or calls Read, so each pass moves forward.
				while (!xmlMainTxtReader.EOF)
				{
					if (xmlMainTxtReader.MoveToContent() ==XmlNodeType.Element)
					{
						switch (ReturnValue.Type)
						{
							case XMLMessageType.ActiveApplicationList:
								// A TITLE is remembered until the next WHDL, which is added under
								// that title as a long. For example,
								// <TITLE>Notes</TITLE><WHDL>42</WHDL> adds ("Notes", 42L); a WHDL
								// before any TITLE is added under the initial Name.
								if (xmlMainTxtReader.Name.ToUpper()==XML_TITLE) 
								{
									Name=xmlMainTxtReader.ReadElementString();
								}
								else if (xmlMainTxtReader.Name.ToUpper()==XML_WHDL) 
								{
									ReturnValue.Add(Name,Convert.ToInt64(xmlMainTxtReader.ReadElementString()));
								}
								else xmlMainTxtReader.Read() ;
								 
								break;

							case XMLMessageType.Keyboard:
								// Only SHIFT, KEYCODE, CHARINT and CHAR are kept; ALT and CONTROL
								// fall through to Read and are not added.
								if (xmlMainTxtReader.Name.ToUpper()==XML_SHIFT) 
								{
									ReturnValue.Add(XML_SHIFT,xmlMainTxtReader.ReadElementString());
								}
								else if (xmlMainTxtReader.Name.ToUpper()==XML_KEY_CODE) 
								{
									ReturnValue.Add(XML_KEY_CODE,xmlMainTxtReader.ReadElementString());
								}
								else if (xmlMainTxtReader.Name.ToUpper()==XML_CHARINT) 
								{
									// CHARINT is stored as a long value, and a non-numeric value
									// throws, making the whole parse return null.
									ReturnValue.Add(XML_CHARINT,Convert.ToInt64(xmlMainTxtReader.ReadElementString()));
								}
								else if (xmlMainTxtReader.Name.ToUpper()==XML_CHAR) 
								{
									ReturnValue.Add(XML_CHAR,xmlMainTxtReader.ReadElementString());
								}
								else xmlMainTxtReader.Read() ;
								break;
							
							case XMLMessageType.EndTransaction:
								if (xmlMainTxtReader.Name.ToUpper()==XML_TRANSACTION_ID) 
								{
									ReturnValue.Add(XML_TRANSACTION_ID,xmlMainTxtReader.ReadElementString());
								}
								else xmlMainTxtReader.Read() ;
								break;

							case XMLMessageType.StartTransaction:
								if (xmlMainTxtReader.Name.ToUpper()==XML_TRANSACTION_ID) 
								{
									ReturnValue.Add(XML_TRANSACTION_ID,xmlMainTxtReader.ReadElementString());
								}
								else xmlMainTxtReader.Read() ;
								break;

							case XMLMessageType.ErrorMessage:
								if (xmlMainTxtReader.Name.ToUpper()==XML_MESSAGE_TEXT)
								{
									ReturnValue.Add(XML_MESSAGE_TEXT,xmlMainTxtReader.ReadElementString());
								}
								else xmlMainTxtReader.Read() ;
								break;

							// Connected, Disconnected, ServerShutdown, Mouse and Unknown messages
							// are only read through, so their result carries a type and no items.
							default:
								xmlMainTxtReader.Read() ;
								break;
						}
					}
					else xmlMainTxtReader.Read() ;
				}
				
				return ReturnValue;
			}
			catch
			{
				// Any exception, including a failed Convert.ToInt64, discards the partly filled
				// result.
				return null;
			}
		}
	}
}
