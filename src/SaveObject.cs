/*
 * Bundles the chart's node and connector lists so XmlSerializer can write them to a file and read
 * them back. Callers pass node subclasses in et so the serializer can handle them. After a read,
 * the lists from the file replace this instance's fields.
 */
using System;
using ElriBex.ChartControl.Nodes;
using ElriBex.ChartControl.Connectors;

namespace ElriBex.ChartControl
{
	/// <summary>
	/// チャートエリアのNodeとConnectorをXMLで保存・ロードします。
	/// </summary>
	public class SaveObject
	{
		/// <summary>
		/// XmlSerializer writes and reads public fields, so these two become the saved elements.
		/// </summary>
		public NodeList      nodeList;
		public ConnectorList connectorList;

		/// <summary>
		/// SaveObject クラスの新しいインスタンスを初期化します。
		/// </summary>
		public SaveObject()
		{
			nodeList		= new NodeList();
			connectorList	= new ConnectorList();
		}
		/// <summary>
		/// SaveObject クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="nodeList">チャートエリアで扱うNode</param>
		/// <param name="connectorList">チャートエリアで扱うConnector</param>
		public SaveObject(NodeList nodeList, ConnectorList connectorList)
		{
			this.nodeList		= nodeList;
			this.connectorList	= connectorList;
		}

		/// <summary>
		/// XMLデータに保存する
		/// </summary>
		/// <param name="fileName">保存するファイル名</param>
		/// <param name="et">保存で使うことの将来性のあるNodeを含んだ配列</param>
		public void writeXml(string fileName, Type[] et)
		{
			System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(
				typeof(SaveObject),
				et
				);

			// FileMode.Create overwrites any existing file with that name.
			using(System.IO.FileStream sw = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
			{
				xs.Serialize(sw, this);
				sw.Close();
			}
		}

		/// <summary>
		/// XMLデータのロード
		/// </summary>
		/// <param name="fileName">ロードするファイル名</param>
		/// <param name="et">ロードで使うことの将来性のあるNodeを含んだ配列</param>
		public bool readXml(string fileName, Type[] et)
		{
			// A missing file throws IOException instead of returning false, so this method either
			// returns true or throws.
			if(System.IO.File.Exists(fileName)) 
			{
				System.Xml.Serialization.XmlSerializer xs = 
					new System.Xml.Serialization.XmlSerializer(typeof(SaveObject), et);
		
				using(System.IO.FileStream sw = new System.IO.FileStream(fileName, System.IO.FileMode.Open))
				{
					SaveObject so = (SaveObject)xs.Deserialize(sw);
					sw.Close();
					// Node parents and Color values are XmlIgnore, so the nodes loaded here lack
					// them until NodeList.RestoreParent and Node.resotreColors rebuild them from
					// the Child lists and the saved ARGB fields.
					this.nodeList		= so.nodeList;
					this.connectorList	= so.connectorList;
				
					return true;
				}
			}
			else 
			{
				throw new System.IO.IOException(fileName+"にXMLファイルが存在しません。");
			}
		}

	}
}
