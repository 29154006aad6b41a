/*
 * Loads the other-tool catalogue once from XML text and serves ToolModel records by id. The first
 * GetInstance call builds the instance, and its constructor reads the text from the GameStart
 * component on the main camera, so that camera must exist by then.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

/**
 * 其他工具load管理器
 */ 
public class ToolLoadManager
{
    // 工具表
    private static Hashtable toolTable;

    private ToolLoadManager()
    {
        toolTable = new Hashtable();
        loadToolData( Camera.main.GetComponent<GameStart>().GetToolData() );
    }
    
    private static ToolLoadManager instance = null;

    /**
     * 获取实例
     */ 
    public static ToolLoadManager GetInstance()
    {
        if( null == instance )
        {
            instance = new ToolLoadManager();
        }

        return instance;
    }

    // 加载ToolData数据
    private void loadToolData(string content )
    {
        XmlDocument xmlDoc = new XmlDocument();
        // With XmlResolver set to null, external resources named in the document are not fetched
        // during parsing.
        xmlDoc.XmlResolver = null;

        xmlDoc.LoadXml(content);

        XmlElement root = xmlDoc.DocumentElement;

        XmlNodeList tools = root.ChildNodes;

        foreach(XmlNode tool in tools )
        {
           XmlNodeList tools_content = tool.ChildNodes;

           ToolModel tm = new ToolModel();
           // Every child of the root must carry an integer id attribute. The name, intro and price
           // children fill the model, and other children are ignored.
           tm.SetId( int.Parse(tool.Attributes.GetNamedItem("id").Value) );
           
           foreach( XmlNode n in tools_content )
           {
                if( n.Name.Equals("name"))
                {
                     tm.SetName( n.InnerText );
                }
                
                if( n.Name.Equals("intro"))
                {
                     tm.SetIntro( n.InnerText );
                }

                if( n.Name.Equals("price"))
                {
                    tm.SetPrice( int.Parse(n.InnerText) );
                }
           }
           
           // The id is parsed again for the key, and a repeated id makes Hashtable.Add throw.
           toolTable.Add(int.Parse(tool.Attributes.GetNamedItem("id").Value), tm);
        }
    }

    /**
     * 根据工具id, 获取工具信息
     */
    public ToolModel GetToolModelById( int id )
    {
        // 如果表中有该工具信息，返回
        if( null != toolTable[id] )
        {
            return (ToolModel)toolTable[id];
        }

        // An unknown id gives null, since the Hashtable indexer returns null for a missing key.
        return null;
    }
}
