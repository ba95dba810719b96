/*
 * Downloads the world ranking list in XML from the game server on a background thread and keeps
 * it as PlayerInfo entries, highest score first. GetInstance starts the download once;
 * isGetXmlOver is set when the list is ready, and a failed download lets the next GetInstance
 * try again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Threading;

public class RankingAttributeConfig
{
	/// <summary>
	/// Set only by the download thread once the list is parsed; PageRankingView polls it.
	/// </summary>
	public static bool isGetXmlOver = false;

	private static RankingAttributeConfig instance = null;
	private static List<PlayerInfo> worldRankingData = new List<PlayerInfo>();

	private RankingAttributeConfig()
	{
		new Thread(new ThreadStart(DownloadThread)).Start();
	}

	static void DownloadThread()
	{
		try
		{
			XmlDocument xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;
			xmldoc.Load(GameExchange.URLConvert + "/ranking.xml");
			List<PlayerInfo> list = new List<PlayerInfo>();
			foreach (XmlElement player in xmldoc.DocumentElement.SelectNodes("player"))
			{
				PlayerInfo info = new PlayerInfo(player.GetAttribute("name"));
				info.Score = float.Parse(player.GetAttribute("score"));
				info.ImageIndex = int.Parse(player.GetAttribute("image"));
				list.Add(info);
			}
			list.Sort();
			worldRankingData = list;
			isGetXmlOver = true;
		}
		catch (System.Exception e)
		{
			Debug.Log("Load ranking xml error: " + e.Message);
			instance = null;
		}
	}

	public static RankingAttributeConfig GetInstance()
	{
		if (instance == null)
		{
			instance = new RankingAttributeConfig();
		}
		return instance;
	}

	public List<PlayerInfo> GetWorldRankingData()
	{
		return worldRankingData;
	}
}
