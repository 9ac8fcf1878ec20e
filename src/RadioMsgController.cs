using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts queued messages on air in turn, each for its duration.
/// </summary>
public class RadioMsgController : MonoBehaviour
{
	private Queue<RadioMsg> _queue = new Queue<RadioMsg>();
	private float _onAir;

	public System.Action<RadioMsg> DisplayMessageEvent;

	public void EnqueueMsg(RadioMsg msg)
	{
		_queue.Enqueue(msg);
	}

	public void Clear()
	{
		_queue.Clear();
	}

	void Update()
	{
		_onAir -= GameTime.DeltaTime;
		if (_onAir > 0 || _queue.Count == 0)
			return;
		RadioMsg msg = _queue.Dequeue();
		_onAir = msg.Duration;
		if (DisplayMessageEvent != null)
			DisplayMessageEvent(msg);
	}
}
