using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A step of a mission: done when the airplane comes within its radius.
/// </summary>
public class MissionObjective : MonoBehaviour
{
	[SerializeField] private float _radius = 100.0f;
	[SerializeField] private string _description;
	[SerializeField] private List<RadioMsg> _radioMessages = new List<RadioMsg>();
	[SerializeField] private int _number;
	[SerializeField] private bool _isEngineFail;
	[SerializeField] private float _time;

	public string Description { get { return _description; } }
	public List<RadioMsg> RadioMessages { get { return _radioMessages; } }
	public int Number { get { return _number; } }
	public bool IsEngineFail { get { return _isEngineFail; } }
	public bool IsTimedObjective { get { return _time > 0.0f; } }
	public float RemaningTime { get; set; }
	public virtual bool IsProgressMission { get { return false; } }

	public virtual float GetProgress()
	{
		return 0.0f;
	}

	public virtual void Begin(Airplane airplane)
	{
		RemaningTime = _time;
	}

	/// <summary>
	/// Checks the objective this frame; true when it is done.
	/// </summary>
	public virtual bool Check(Airplane airplane)
	{
		return Vector3.Distance(airplane.Position, transform.position) <= _radius;
	}
}
