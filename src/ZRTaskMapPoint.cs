/*
 * Shows one task as a map marker for a given act and slot, either restoring an Event task from
 * PlayerPrefs or asking ZRStaff for the next task of its type. SetTask moves the status-event
 * subscription to the new task, then refreshes, selects and saves. A selected marker whose task
 * completes advances, or clears itself for events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZRTaskMapPoint : MonoBehaviour
{
	public ZRTaskType type;

	public Text			title;
	public Image		icon;
	public Toggle		toggle;
	public Text			completed;
	public GameObject checkMark;

	private ZRTask task;
	private int index;
	private int act;

	public bool busy { get { return task != null; } }
	public ZRTask GetTask() { return task; }

	public void Init(int index, int act)
	{
		this.index = index;
		this.act = act;

		if (type == ZRTaskType.Event)
			Load(act);
		else
			QueryTask();
	}
	private void OnDestroy()
	{
		if (task != null) task.OnTaskStatusChangedEvent -= OnTaskStatusChangedReaction;
	}
	public void Free()
	{
		SetTask(null);
	}
	private void OnTaskStatusChangedReaction(ZRTaskStatus status)
	{
		if (!toggle.isOn) return;

		switch (status)
		{
			case ZRTaskStatus.Complete:
				if (type != ZRTaskType.Event)
					QueryTask();
				else
					Free();
				break;
		}
	}
	private void SetTask(ZRTask task)
	{
		if (this.task != null)
			this.task.OnTaskStatusChangedEvent -= OnTaskStatusChangedReaction;

		this.task = task;

		if (task != null)
		{
			task.OnTaskStatusChangedEvent += OnTaskStatusChangedReaction;
			List<ZRTask> list = ZRStaff.instance.qsts[type];

			// 1-based position over total, e.g. third of five gives "3|5".
			completed.text = (list.IndexOf(task) + 1) + "|" + list.Count;
		}
		Refresh();
		Select();
		Save();
	}
	public void QueryTask()
	{
		SetTask(ZRStaff.GetNextTask(type, task));
	}

	/// <summary>
	/// Per act and slot, e.g. act 2 slot 1 gives "TaskPoint(2)_(1)".
	/// </summary>
	private string key { get { return "TaskPoint(" + act + ")_(" + index + ")"; } }
	private int value { get { return task == null ? -1 : task.id; } }

	private void Save()
	{
		PlayerPrefs.SetInt(key, value);
	}
	private void Load(int act)
	{
		int id = PlayerPrefs.GetInt(key, -1);
		// Ids of zero or below, including the saved -1 for no task, clear the marker.
		if (id > 0) SetTask(ZRStaff.instance.questsById[id]);
		else Free();
	}
	private void Refresh()
	{
		if (task == null)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		title.text = task.name.Translate();
		icon.sprite = task.icon;
	}
	public void Select()
	{
		checkMark.SetActive(toggle.isOn);
		// Only a toggled-on marker moves the check mark and informs the map window.
		if (!toggle.isOn) return;

		checkMark.transform.position = transform.position;
		ZRWindowMap.ChooseQuest(task);
	}
}
