/*
 * Keeps a set of balloons around the manager's position and counts each one the airplane reaches.
 * Update finds the airplane lazily, hides every active balloon within reach, increments the
 * profile's balloon count and raises EventBalloonAquired.
 */
using System.Collections.Generic;
using UnityEngine;

public class BalloonManager : MonoBehaviour
{
	public System.Action EventBalloonAquired;

	[SerializeField] private List<GameObject> _balloons;
	[SerializeField] private Vector3 _extents;
	[SerializeField] private float _reach = 20;
	private Airplane _airplane;

	public void PlaceLoonsRandom()
	{
		foreach (GameObject balloon in _balloons)
		{
			// Each axis is drawn uniformly within plus or minus its extent.
			balloon.transform.position = transform.position + new Vector3(Random.Range(-_extents.x, _extents.x), Random.Range(-_extents.y, _extents.y), Random.Range(-_extents.z, _extents.z));
			balloon.SetActive(true);
		}
	}

	void Update()
	{
		_airplane = _airplane ? _airplane : FindObjectOfType<Airplane>();
		foreach (GameObject balloon in _balloons)
			if (_airplane && balloon.activeSelf && Vector3.Distance(balloon.transform.position, _airplane.Position) <= _reach)
			{
				balloon.SetActive(false);
				App.User.TotalLoons++;
				if (EventBalloonAquired != null)
					EventBalloonAquired();
			}
	}
}
