/*
 * Loads the player's save from an XML file in the app's persistent data folder into a Player
 * object, and later writes the Player's values back into that same document. InitPlayer creates
 * the file from GameStart's default content if it is absent and parses it. It then compares the
 * stored last-login ticks with the current date, decides whether this run is on the same calendar
 * day or the next day, and resets the daily counters to match. While reading, it keeps each scalar
 * XML node in a static field, and keeps each arms, tool, defense, achievement and liveness element
 * by id. SavePlayer relies on those cached nodes: it copies the current Player singleton's values
 * into them and saves the whole document, so InitPlayer must run first.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;

/// <summary>
/// All state is static, so there is one loaded save per process. Every node field below points into
/// doc and is only valid after InitPlayer has loaded it.
/// </summary>
public class PlayerLoadManager
{
	//存储角色的xml文件
    private static XmlDocument doc;
    
    //存储角色的元灵域——小辉域的钱
    private static XmlNode moneyNode;

    //存储角色的vip等级XmlNode
    private static XmlNode vipLevelNode;

    //存储角色的连续登录天数XmlNode
    private static XmlNode seriesLoginDayNode;

    //存储角色的领取登录奖励状态XmlNode
    private static XmlNode getLoginAwardNode;

    //存储角色的血包数目XmlNode
    private static XmlNode hpBagNode;

    //存储角色的当前默认选择的章节编号XmlNode
    private static XmlNode progressChapterNode;

    //存储角色的当前默认选择的关卡编号XmlNode
    private static XmlNode progressLevelNode;

    //存储角色的游戏最近一次登录的时间XmlNode
    private static XmlNode lastLoginTimeNode;

    //存储角色的现实生活中充值的总金额XmlNode
    private static XmlNode totalPayNode;

    //存储角色的现实生活中当天充值的总金额XmlNode
    private static XmlNode todayPayNode;

    //存储角色的现实生活中充值获得的小灵域金币数目XmlNode
    private static XmlNode totalRmbNode;

    //存储角色的现实生活中当天充值获得的小灵域金币数目XmlNode
    private static XmlNode todayRmbNode;

    //存储角色的现实生活中体验游戏时杀死怪物的总数XmlNode
    private static XmlNode totalKillNumNode;

    //存储角色的现实生活中当天体验游戏时杀死怪物的总数XmlNode
    private static XmlNode todayKillNumNode;

    //存储角色的现实生活中体验游戏时爆头杀死怪物的总数XmlNode
    private static XmlNode totalHeadshotNumNode;

    //存储角色的现实生活中当天体验游戏时爆头杀死怪物的总数XmlNode
    private static XmlNode todayHeadshotNumNode;

    //存储角色的现实生活中体验时救活人质的总数XmlNode
    private static XmlNode totalHostageNumNode;

    //存储角色的现实生活中当天体验时救活人质的总数XmlNode
    private static XmlNode todayHostageNumNode;

    //存储角色的现实生活中当天体验时营救成功的次数XmlNode
    private static XmlNode todaySuccessNumNode;

    //存储角色的现实生活中当天体验时免费小灵域金币获取次数XmlNode
    private static XmlNode todayFreeBonusNode;

    //存储角色的所有枪型状态的xml节点
    private static System.Collections.Hashtable armsTableNode;

    //存储角色的所有道具状态的xml节点
    private static System.Collections.Hashtable toolTableNode;

    //存储角色的所有防御塔状态的xml节点
    private static System.Collections.Hashtable defenseTableNode;

    //存储角色的所有成就状态的xml节点
    private static System.Collections.Hashtable achievementTableNode;

    //存储角色的所有活跃度状态的xml节点
    private static System.Collections.Hashtable livenessTableNode;

    /// <summary>
    /// Read once when the class is first used. InitPlayer asks this camera's GameStart component
    /// for the default save text when no file exists, so a main camera carrying GameStart must
    /// exist by then.
    /// </summary>
    static Camera camera = Camera.main;
    
    /// <summary>
    /// Appended directly to Application.persistentDataPath, so the file sits inside that folder.
    /// </summary>
    static string path = "//player.xml";
    
    /// <summary>
    /// True when the stored last-login time falls on today's calendar date. Daily counters are kept
    /// from the file only when this is true.
    /// </summary>
    static bool sameDay=false;
    
    /// <summary>
    /// True when the last-login time plus exactly 24 hours lands on today's date, meaning the save
    /// was made on the previous calendar day. Only the login streak uses it.
    /// </summary>
    static bool nextDay=false;
    
    //创建一个角色Player并返回
    public static Player InitPlayer()
    {
    	// Fields not found in the XML keep whatever values Player's constructor gives them.
    	Player player=new Player();
    	//将xml文本载入XmlDocument对象
        Debug.Log(Application.dataPath);
        doc=new XmlDocument();
        // With the resolver set to null, the parser does not fetch external resources such as DTDs
        // that the file refers to.
        doc.XmlResolver=null;
        FileInfo xmlFileInfo = new FileInfo(Application.persistentDataPath + path);
        
        // On first run the file is seeded with the default content, so the parsing below always
        // has a document to read.
        if (!xmlFileInfo.Exists)
        {
        	Debug.Log("file is not exists");
            StreamWriter sw = xmlFileInfo.CreateText();
            sw.Write(camera.GetComponent<GameStart>().GetPlayerContent());
            sw.Close();
            sw.Dispose();
        }else{
        	StreamWriter sw = xmlFileInfo.AppendText();
        	sw.Close();
        	sw.Dispose();
        }
        
        StreamReader reader = xmlFileInfo.OpenText();
        
        // The whole file is read as one string and parsed with LoadXml. A malformed file throws
        // here, before any Player field is set.
        doc.LoadXml(reader.ReadToEnd());
        reader.Close();
        reader.Dispose();
        
        //写入Player数据
        XmlElement root=doc.DocumentElement;
        // The expected layout is the root element, then a Param element as its first child, with
        // every player value as a direct child of Param.
        XmlNode xmlNode=root.FirstChild;//取出Param节点
        
        // Param's first child must hold the last-login time as DateTime ticks. Any other element
        // there makes long.Parse throw or gives a wrong date.
        lastLoginTimeNode=xmlNode.FirstChild;
        
        long lastLoginTimeTicks=long.Parse(lastLoginTimeNode.InnerText);
		
		DateTime lastLoginTime=new DateTime(lastLoginTimeTicks);
		DateTime currLoginTime=System.DateTime.Now;
		
		// Only the year, month and day are compared, so a save at 23:59 and a launch at 00:01
		// count as different days.
		if(lastLoginTime.Year==currLoginTime.Year&&
		lastLoginTime.Month==currLoginTime.Month&&
		lastLoginTime.Day==currLoginTime.Day){
			sameDay=true;
		}
		
		// Adding TicksPerDay moves the saved time forward 24 hours. For example, a save on day N
		// at 22:00 gives day N+1 at 22:00, so a launch at any time on day N+1 sets nextDay. A
		// launch on day N+2 or later leaves both flags false.
		long nextDayTics=lastLoginTimeTicks+TimeSpan.TicksPerDay;
		
		DateTime nextDayTime=new DateTime(nextDayTics);
		
		if(nextDayTime.Year==currLoginTime.Year&&
		nextDayTime.Month==currLoginTime.Month&&
		nextDayTime.Day==currLoginTime.Day){
			nextDay=true;
		}
		
        XmlNodeList paramNodeChildList=xmlNode.ChildNodes;//取出下一层节点
        
        // Each child is matched by element name, so the order of these fields does not matter
        // apart from the first child used above. SavePlayer writes to every cached node, so each
        // of these elements must be present in the file.
        foreach(XmlNode paramNodeChild in paramNodeChildList){
        	if(paramNodeChild.Name.Equals("money")){
        		moneyNode=paramNodeChild;
        		player.money=long.Parse(paramNodeChild.InnerText);
        	}
        	
        	if(paramNodeChild.Name.Equals("vip_level")){
        		vipLevelNode=paramNodeChild;
        		player.vip_level=int.Parse(paramNodeChild.InnerText);
        	}
        	
        	if(paramNodeChild.Name.Equals("series_login_day")){
        		seriesLoginDayNode=paramNodeChild;
        		// If the last save was neither today nor yesterday, the streak restarts at 0.
        		// Otherwise the stored value is loaded unchanged, except that 7 or more wraps to
        		// 0: stored 4 gives 4, and stored 7 gives 0. The value is not incremented here.
        		if(!sameDay&&!nextDay){
        			player.series_login_day=0;
        		}else{
        			int seriesLoginDay=int.Parse(paramNodeChild.InnerText);
        			if(seriesLoginDay>=7){
        				seriesLoginDay=0;
        			}
        			player.series_login_day=seriesLoginDay;
        		}
        	}
        	
        	if(paramNodeChild.Name.Equals("get_login_award")){
        		getLoginAwardNode=paramNodeChild;
        		// The award flag is kept only for a same-day launch. A next-day launch resets it
        		// to 0, just like a gap of several days.
        		if(!sameDay){
        			player.get_login_award=0;
        		}else{
        			player.get_login_award=int.Parse(paramNodeChild.InnerText);
        		}
        	}
        	
        	if(paramNodeChild.Name.Equals("hp_bag")){
        		hpBagNode=paramNodeChild;
        		player.hp_bag=int.Parse(paramNodeChild.InnerText);
        	}
        	
        	if(paramNodeChild.Name.Equals("progress_chapter")){
        		progressChapterNode=paramNodeChild;
        		player.progress_chapter=int.Parse(paramNodeChild.InnerText);
        	}
        	
        	if(paramNodeChild.Name.Equals("progress_level")){
        		progressLevelNode=paramNodeChild;
        		player.progress_level=int.Parse(paramNodeChild.InnerText);
        	}
        	
        	if(paramNodeChild.Name.Equals("total_pay")){
        		totalPayNode=paramNodeChild;
        		player.total_pay=long.Parse(paramNodeChild.InnerText);
        	}
        	
        	if(paramNodeChild.Name.Equals("today_pay")){
        		todayPayNode=paramNodeChild;
        		// Every today_* value below follows the same rule: it is loaded from the file on
        		// the same day and set to 0 otherwise, while the matching total_* value is always
        		// loaded.
        		if(sameDay){
        			player.today_pay=long.Parse(paramNodeChild.InnerText);
        		}else{
        			player.today_pay=0;
        		}
        	}
        	
        	if(paramNodeChild.Name.Equals("total_rmb")){
        		totalRmbNode=paramNodeChild;
        		player.total_rmb=int.Parse(paramNodeChild.InnerText);
        	}
        	
        	if(paramNodeChild.Name.Equals("today_rmb")){
        		todayRmbNode=paramNodeChild;
        		if(sameDay){
        			player.today_rmb=int.Parse(paramNodeChild.InnerText);
        		}else{
        			player.today_rmb=0;
        		}
        	}
        	
        	if(paramNodeChild.Name.Equals("total_kill_num")){
        		totalKillNumNode=paramNodeChild;
        		player.total_kill_num=int.Parse(paramNodeChild.InnerText);
        	}
        	
        	if(paramNodeChild.Name.Equals("today_kill_num")){
        		todayKillNumNode=paramNodeChild;
        		if(sameDay){
        			player.today_kill_num=int.Parse(paramNodeChild.InnerText);
        		}else{
        			player.today_kill_num=0;
        		}
        		
        	}
        	
        	if(paramNodeChild.Name.Equals("total_headshot_num")){
        		totalHeadshotNumNode=paramNodeChild;
        		player.total_headshot_num=int.Parse(paramNodeChild.InnerText);
        	}
        	
        	if(paramNodeChild.Name.Equals("today_headshot_num")){
        		todayHeadshotNumNode=paramNodeChild;
        		if(sameDay){
        			player.today_headshot_num=int.Parse(paramNodeChild.InnerText);
        		}else{
        			player.today_headshot_num=0;
        		}
        	}
        	
        	if(paramNodeChild.Name.Equals("total_hostage_num")){
        		totalHostageNumNode=paramNodeChild;
        		player.total_hostage_num=int.Parse(paramNodeChild.InnerText);
        	}
        	
        	if(paramNodeChild.Name.Equals("today_hostage_num")){
        		todayHostageNumNode=paramNodeChild;
        		if(sameDay){
        			player.today_hostage_num=int.Parse(paramNodeChild.InnerText);
        		}else{
        			player.today_hostage_num=0;
        		}
        	}
        	
        	if(paramNodeChild.Name.Equals("today_success_num")){
        		todaySuccessNumNode=paramNodeChild;
        		if(sameDay){
        			player.today_success_num=int.Parse(paramNodeChild.InnerText);
        		}else{
        			player.today_success_num=0;
        		}
        	}
        	
        	if(paramNodeChild.Name.Equals("today_free_bonus")){
        		todayFreeBonusNode=paramNodeChild;
        		if(sameDay){
        			player.today_free_bonus=int.Parse(paramNodeChild.InnerText);
        		}else{
        			player.today_free_bonus=0;
        		}
        	}
        	
        	
        	// Each arms child needs an id attribute. Its element is stored by id for SavePlayer,
        	// and a PlayerArmsModel is built from its state and fray_num children, which are
        	// matched by name. A repeated id makes Hashtable.Add throw.
        	if (paramNodeChild.Name.Equals("allArms"))
            {
                //存储枪型状态的xml节点
                armsTableNode = new System.Collections.Hashtable();

                System.Collections.Hashtable armsTable = new System.Collections.Hashtable();

                XmlNodeList nodeList = paramNodeChild.ChildNodes;

                foreach (XmlNode xn in nodeList)
                {
                    PlayerArmsModel playerArms = new PlayerArmsModel();

                    playerArms.SetArms_id(int.Parse(xn.Attributes.GetNamedItem("id").Value));

                    foreach (XmlNode xn2 in xn.ChildNodes)
                    {
                        if (xn2.Name.Equals("state"))
                        {
                            playerArms.SetState(int.Parse(xn2.InnerText));
                        }

                        if (xn2.Name.Equals("fray_num"))
                        {
                            playerArms.SetFray_num(int.Parse(xn2.InnerText));
                        }
                    }
                    // Both tables use the same int id as key, so SavePlayer can pair an XML
                    // element with its model through one lookup.
                    armsTableNode.Add(playerArms.GetArms_id(), xn);

                    armsTable.Add(playerArms.GetArms_id(), playerArms);
                }
                player.armsTable = armsTable;
            }
            if (paramNodeChild.Name.Equals("allTools"))
            {
                //存储道具状态的xml节点
                toolTableNode = new System.Collections.Hashtable();

                System.Collections.Hashtable toolTable = new System.Collections.Hashtable();

                XmlNodeList nodeList = paramNodeChild.ChildNodes;

                foreach (XmlNode xn in nodeList)
                {
                    PlayerToolModel playerTool = new PlayerToolModel();

                    playerTool.SetId(int.Parse(xn.Attributes.GetNamedItem("id").Value));

                    foreach (XmlNode xn2 in xn.ChildNodes)
                    {
                        if (xn2.Name.Equals("num"))
                        {
                            playerTool.SetNum(int.Parse(xn2.InnerText));
                        }

                        if (xn2.Name.Equals("total_use_num"))
                        {
                            playerTool.SetTotal_use_num(int.Parse(xn2.InnerText));
                        }

                        // Only the daily use count is reset on a new day. The num and
                        // total_use_num values carry over.
                        if (xn2.Name.Equals("today_use_num"))
                        {
                            if(sameDay){
                            	playerTool.SetToday_use_num(int.Parse(xn2.InnerText));
                            }else{
                            	playerTool.SetToday_use_num(0);
                            }
                        }
                    }
                    toolTableNode.Add(playerTool.GetId(), xn);

                    toolTable.Add(playerTool.GetId(), playerTool);
                }
                player.toolTable = toolTable;
            }
            if (paramNodeChild.Name.Equals("allDefenseTools"))
            {
                //存储防御塔状态的xml节点
                defenseTableNode = new System.Collections.Hashtable();

                System.Collections.Hashtable defenseToolTable = new System.Collections.Hashtable();

                XmlNodeList nodeList = paramNodeChild.ChildNodes;

                foreach (XmlNode xn in nodeList)
                {
                    PlayerDefenseToolModel PlayerDefenseTool = new PlayerDefenseToolModel();

                    // Defense entries mirror arms: an id attribute, with state and sunHao_num
                    // children read by name.
                    PlayerDefenseTool.SetId(int.Parse(xn.Attributes.GetNamedItem("id").Value));

                    foreach (XmlNode xn2 in xn.ChildNodes)
                    {
                        if (xn2.Name.Equals("state"))
                        {
                            PlayerDefenseTool.SetState(int.Parse(xn2.InnerText));
                        }

                        if (xn2.Name.Equals("sunHao_num"))
                        {
                            PlayerDefenseTool.SetSunHao_num(int.Parse(xn2.InnerText));
                        }
                    }
                    defenseTableNode.Add(PlayerDefenseTool.GetId(), xn);

                    defenseToolTable.Add(PlayerDefenseTool.GetId(), PlayerDefenseTool);

                }
                player.defenseToolTable = defenseToolTable;
            }
            if (paramNodeChild.Name.Equals("achievements"))
            {
                //存储成就状态的xml节点
                achievementTableNode = new System.Collections.Hashtable();

                System.Collections.Hashtable achievementTable = new System.Collections.Hashtable();

                XmlNodeList nodeList = paramNodeChild.ChildNodes;

                foreach (XmlNode xn in nodeList)
                {
                    // The achievement value is the text of each element's first child. The same id
                    // is parsed twice, once for each table.
                    achievementTableNode.Add(int.Parse(xn.Attributes.GetNamedItem("id").Value), xn);

                    achievementTable.Add(int.Parse(xn.Attributes.GetNamedItem("id").Value), int.Parse(xn.FirstChild.InnerText));
                }
                player.achievementTable = achievementTable;
            }
            if (paramNodeChild.Name.Equals("livenesses"))
            {
                //存储活跃度状态的xml节点
                livenessTableNode = new System.Collections.Hashtable();

                System.Collections.Hashtable livenessTable = new System.Collections.Hashtable();

                XmlNodeList nodeList = paramNodeChild.ChildNodes;

                foreach (XmlNode xn in nodeList)
                {
                    // The liveness element is cached even on a new day, and its value is loaded as
                    // 0 in that case, so the next SavePlayer writes 0 into the file.
                    livenessTableNode.Add(int.Parse(xn.Attributes.GetNamedItem("id").Value), xn);
                    if(sameDay){
                    	livenessTable.Add(int.Parse(xn.Attributes.GetNamedItem("id").Value), int.Parse(xn.FirstChild.InnerText));
                    }else{
                    	livenessTable.Add(int.Parse(xn.Attributes.GetNamedItem("id").Value), 0);
                    }
                }
                player.livenessTable = livenessTable;
            }        	
        }
        // Tables for sections missing from the file stay unset on Player, and their node caches
        // keep whatever an earlier InitPlayer call stored.
        return player;
    }
    
    
    
    /// <summary>
    /// Writes the Player singleton back into the document loaded by InitPlayer and saves it to the
    /// same path. It never re-reads the file, so InitPlayer must have run earlier in this process.
    /// </summary>
    public static void SavePlayer()
    {
    	Debug.Log ("--------------------SavePlayer----------------------");
    	
        Player player = Player.GetInstance();
        
        // Numbers are written through InnerXml as their ToString text, which the int.Parse and
        // long.Parse calls in InitPlayer read back.
        moneyNode.InnerXml=player.money.ToString();
        vipLevelNode.InnerXml=player.vip_level.ToString();
        seriesLoginDayNode.InnerXml=player.series_login_day.ToString();
        getLoginAwardNode.InnerXml=player.get_login_award.ToString();
        hpBagNode.InnerXml=player.hp_bag.ToString();
        progressChapterNode.InnerXml=player.progress_chapter.ToString();
        progressLevelNode.InnerXml=player.progress_level.ToString();
        // The current time, not the time InitPlayer ran, becomes the new last-login value, so the
        // same-day check on the next launch compares against this save.
        lastLoginTimeNode.InnerXml=System.DateTime.Now.Ticks.ToString();
        totalPayNode.InnerXml=player.total_pay.ToString();
        todayPayNode.InnerXml=player.today_pay.ToString();
        totalRmbNode.InnerXml=player.total_rmb.ToString();
        todayRmbNode.InnerXml=player.today_rmb.ToString();
        totalKillNumNode.InnerXml=player.total_kill_num.ToString();
        todayKillNumNode.InnerXml=player.today_kill_num.ToString();
        totalHeadshotNumNode.InnerXml=player.total_headshot_num.ToString();
        todayHeadshotNumNode.InnerXml=player.today_headshot_num.ToString();
        totalHostageNumNode.InnerXml=player.total_hostage_num.ToString();
        todayHostageNumNode.InnerXml=player.today_hostage_num.ToString();
        todaySuccessNumNode.InnerXml=player.today_success_num.ToString();
        todayFreeBonusNode.InnerXml=player.today_free_bonus.ToString();
        
        // Arms are looked up by the keys 1 through Count, so arm ids must form the unbroken run
        // 1..n. For example, three arms need ids 1, 2 and 3. Each id must also exist in
        // player.armsTable, or the call on the looked-up model throws.
        for (int i = 1; i <= armsTableNode.Count; i++)
        {
            // The element's first child is taken as state and its last child as fray_num by
            // position, whereas InitPlayer matches them by name. The file must therefore keep
            // state first and fray_num last.
            XmlNode stateNode = ((XmlNode)armsTableNode[i]).FirstChild;

            stateNode.InnerXml = ((PlayerArmsModel)player.armsTable[i]).GetState().ToString();

            XmlNode frayNumNode = ((XmlNode)armsTableNode[i]).LastChild;

            frayNumNode.InnerXml = ((PlayerArmsModel)player.armsTable[i]).GetFray_num().ToString();
        }

        // Tool ids are expected to run from 11 through 10 + Count. For example, two tools must
        // have ids 11 and 12.
        for (int i = 1; i <= toolTableNode.Count; i++)
        {
            // Children are matched by name here, so their order inside a tool element does not
            // matter.
            XmlNodeList nodeList = ((XmlNode)toolTableNode[i + 10]).ChildNodes;

            foreach (XmlNode xn in nodeList)
            {
                if (xn.Name.Equals("num"))
                {
                    xn.InnerXml = ((PlayerToolModel)player.toolTable[i + 10]).GetNum().ToString();
                }

                if (xn.Name.Equals("total_use_num"))
                {
                    xn.InnerXml = ((PlayerToolModel)player.toolTable[i + 10]).GetTotal_use_num().ToString();
                }

                if (xn.Name.Equals("today_use_num"))
                {
                    xn.InnerXml = ((PlayerToolModel)player.toolTable[i + 10]).GetToday_use_num().ToString();
                }
            }
        }

        // Defense ids must run from 1 through Count, like arms, but their children are matched by
        // name.
        for (int i = 1; i <= defenseTableNode.Count; i++)
        {
            XmlNodeList nodeList = ((XmlNode)defenseTableNode[i]).ChildNodes;

            foreach (XmlNode xn in nodeList)
            {
                if (xn.Name.Equals("state"))
                {
                    xn.InnerXml = ((PlayerDefenseToolModel)player.defenseToolTable[i]).GetState().ToString();
                }

                if (xn.Name.Equals("sunHao_num"))
                {
                    xn.InnerXml = ((PlayerDefenseToolModel)player.defenseToolTable[i]).GetSunHao_num().ToString();
                }
            }
        }

        // Achievements, and livenesses below, are also keyed 1..Count, and each value goes into
        // the element's first child. The table value must be a boxed int for the unboxing cast to
        // succeed.
        for (int i = 1; i <= achievementTableNode.Count; i++)
        {
            XmlNode node = ((XmlNode)achievementTableNode[i]).FirstChild;

            node.InnerXml = ((int)player.achievementTable[i]).ToString();
        }

        for (int i = 1; i <= livenessTableNode.Count; i++)
        {
            XmlNode node = ((XmlNode)livenessTableNode[i]).FirstChild;

            node.InnerXml = ((int)player.livenessTable[i]).ToString();
        }
        
        // The whole in-memory document is written over the file InitPlayer read, including any
        // elements not updated above.
        doc.Save(Application.persistentDataPath + path);
    }
}
