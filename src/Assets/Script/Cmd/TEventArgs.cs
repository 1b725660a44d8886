/*
 * Event object with an ID and named parameters. Events placed in the static EventQueue are handed
 * out one by one, in order, by Update to the OnEventArgs subscribers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TEventArgs : System.EventArgs
{
	public enum IDs
	{
		None,

		Ret_Disconnect,

		Ret_Login,
		Ret_User_Data,

		Ret_Update_ProFile,
		Ret_Update_Login,
		Ret_Title_Data,
		Ret_LeaderBoard_Data,
		Ret_Update_LeaderBoard,

		Ret_Buy_Item,
		Ret_Use_Hint,
		Ret_Play_Game,
		Ret_Update_Level,
	}
	public readonly IDs ID;

	public static Queue<TEventArgs>	EventQueue	= new Queue<TEventArgs>();

	private Dictionary<string, object>	FParams		= new Dictionary<string, object>();
	public TEventArgs(IDs _id)
	{
		ID = _id;
	}

	/// <summary>
	/// Dictionary.Add throws if the same key is added twice to one event.
	/// </summary>
	public void	Add(string key, object data)
	{
		FParams.Add(key, data);
	}

	public object Get(string key)
	{
		object	o	= null;
		FParams.TryGetValue(key, out o);
		return	o;
	}

	/// <summary>
	/// Missing keys give null, and casting null to a value type such as int throws.
	/// </summary>
	public T Get<T>(string key)
	{
		object	o	= null;
		FParams.TryGetValue(key, out o);
		return	(T)o;
	}

	public delegate void OnEventArgsHandler(TEventArgs e);

	public static event OnEventArgsHandler OnEventArgs;

	/// <summary>
	/// Drains the whole queue each call. When there are no subscribers, events are still dequeued
	/// and dropped.
	/// </summary>
	public static void Update()
	{
		while (EventQueue.Count != 0)
		{
			TEventArgs	e	= EventQueue.Dequeue();
			if (OnEventArgs != null)
			{
				OnEventArgs(e);
			}
		}

	}
}
