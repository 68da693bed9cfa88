using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Sits on the Tasks menu: starts a new day's tasks, then hands the daily task rows and the
/// achievement cards under it their entries from CustomData, in order.
/// </summary>
public class TasksLoader : MonoBehaviour {

	void Start ()
	{
		DailyTaskComponent[] rows = GetComponentsInChildren<DailyTaskComponent>();
		GameAchievementComponents[] cards = GetComponentsInChildren<GameAchievementComponents>();

		// A new day clears the daily kill counters and the day's play time, and every task starts
		// over.
		string today = System.DateTime.Now.ToString("yyyy-MM-dd");
		if (!PlayerPrefs.GetString("Day").Equals(today))
		{
			GameConstants.resetDailyPrefs();
			PlayerPrefs.SetFloat("Timer", 0);
			foreach (DailyTaskComponent row in rows)
			{
				PlayerPrefs.SetString(row.gameObject.name, "NotDone");
			}
			PlayerPrefs.SetInt("TotalDailyTask", rows.Length);
			PlayerPrefs.SetString("Day", today);
		}

		List<TaskData> tasks = ReadingTasks("CustomData/DailyTasks");
		for (int i = 0; i < rows.Length && i < tasks.Count; i++)
		{
			rows[i].setDailyTask(tasks[i].Title, tasks[i].RewardType, tasks[i].RewardValue, tasks[i].Target, tasks[i].Type);
			if (tasks[i].Type == "timer")
			{
				rows[i].setTimerStatus(tasks[i].Target);
			}
		}

		List<TaskData> achievements = ReadingTasks("CustomData/Achievements");
		for (int i = 0; i < cards.Length && i < achievements.Count; i++)
		{
			if (!PlayerPrefs.HasKey(cards[i].gameObject.name))
			{
				PlayerPrefs.SetString(cards[i].gameObject.name, "NotDone");
			}
			cards[i].setGameAchievement(achievements[i].Title, achievements[i].RewardType, achievements[i].RewardValue, achievements[i].Target, achievements[i].Type);
		}
	}

	/// <summary>
	/// The entries are the children of the root's last child, as in GameDataReader.
	/// </summary>
	List<TaskData> ReadingTasks(string path)
	{
		TextAsset file = Resources.Load(path) as TextAsset;
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(file.text);
		XmlNode rootNode = doc.LastChild.LastChild;
		List<TaskData> list = new List<TaskData>();
		for (int k = 0; k < rootNode.ChildNodes.Count; k++)
		{
			list.Add(new TaskData(rootNode.ChildNodes.Item(k)));
		}
		return list;
	}

	class TaskData
	{
		public string Title;
		public string RewardType;
		public int RewardValue;
		public int Target;
		public string Type;

		public TaskData(XmlNode taskNode)
		{
			for (int j = 0; j < taskNode.ChildNodes.Count; j++)
			{
				XmlNode node = taskNode.ChildNodes.Item(j);

				if (node.Name.Equals("title"))
				{
					Title = node.InnerText;
				}
				else if (node.Name.Equals("reward_type"))
				{
					RewardType = node.InnerText;
				}
				else if (node.Name.Equals("reward_value"))
				{
					RewardValue = int.Parse(node.InnerText);
				}
				else if (node.Name.Equals("target"))
				{
					Target = int.Parse(node.InnerText);
				}
				else if (node.Name.Equals("type"))
				{
					Type = node.InnerText;
				}
			}
		}
	}
}
