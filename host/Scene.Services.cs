using System;
using UnityEngine;

// Services: server sync, prompts, ads, cloud save, Play Games, error box and bug report.
public static partial class Scene
{
	static partial void BuildServices()
	{
		Find<ConfigHelper>().curGameVersion = 5;
	}

	static partial void ArrangeServices()
	{
		// The daily level's mission counts are badges on the two daily level buttons.
		ConfigHelper ch = Find<ConfigHelper>();
		ch.tMissionCount.transform.parent = Child(Find<TitleMenu>().bLevel.transform, "MissionBadge").transform;
		ch.tMissionCount2.transform.parent = Child(Find<ReadyMenu>().bLevel.transform, "MissionBadge").transform;
		// Logged exceptions read as "Class: message". The log callback is one (the last registered wins):
		// BugReportManager, woken after ConfigHelper, keeps it; `set BugReportManager.enabled false` leaves
		// it to ConfigHelper's error box.
		Find<BugReportManager>().regexString = @"^(?<errorClass>[\w.]+): (?<message>.*)";
	}
}
