/*
 * Console sample that builds an XML document with a declaration, a ROOT element with text and a
 * nested SampleElement, saves it as sample.xml and waits for input.
 */
using System;
using System.Xml;

namespace GalteLio
{
	class MainClass
	{
		
		XmlDocument xmldoc;
		XmlNode xmlnode;
		XmlElement xmlelem;
		XmlElement xmlelem2;
		XmlText xmltext;


		public MainClass() 
		{
			//create an XML document object
			xmldoc=new XmlDocument();

			//create the xml declaration and append it to the document
			xmlnode = xmldoc.CreateNode(System.Xml.XmlNodeType.XmlDeclaration,"","");
			xmldoc.AppendChild(xmlnode);

			//create the root element
			xmlelem=xmldoc.CreateElement("","ROOT","");
			xmltext=xmldoc.CreateTextNode("This is the text of the root element");
			xmlelem.AppendChild(xmltext);
			xmldoc.AppendChild(xmlelem);

			//create a element
			xmlelem2=xmldoc.CreateElement("","SampleElement","");
			xmltext=xmldoc.CreateTextNode("The text of the sample element");
			xmlelem2.AppendChild(xmltext);
			// Child 0 is the declaration, so Item(1) is ROOT, and the sample element is appended
			// after ROOT's text.
			xmldoc.ChildNodes.Item(1).AppendChild(xmlelem2);

			try
			{
				//save the output to a file
				xmldoc.Save("sample.xml");
			}
			catch (Exception e)
			{
				//display the error
				Console.WriteLine(e.Message);
			}
			// Blocks until a line is entered, whether or not the save failed.
			Console.ReadLine();
		}

		static void Main(string[] args)
		{
			MainClass sc=new MainClass();
		}
	}
}
