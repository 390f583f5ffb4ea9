// Stand-in for the iTween plug-in: ShakePosition (a short shake of the object, then back where it
// was) and LookUpdate (a per-frame turn toward a point).
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 amount;
	float time;
	float elapsed;
	Vector3 startPosition;

	/// <summary>
	/// Shakes the object's local position by up to amount on each axis, fading out over time
	/// seconds, then puts it back. While a shake runs, a further call is ignored, as iTween drops a
	/// tween that repeats a running one.
	/// </summary>
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		if (target.GetComponent<iTween>() != null)
			return;
		iTween shake = target.AddComponent<iTween>();
		shake.amount = amount;
		shake.time = time;
		shake.startPosition = target.transform.localPosition;
	}

	/// <summary>
	/// Turns the object a step toward looking at lookTarget: a slerp by Time.deltaTime / time, so
	/// calling it every frame turns it round in about time seconds.
	/// </summary>
	public static void LookUpdate(GameObject target, Vector3 lookTarget, float time)
	{
		Transform t = target.transform;
		Quaternion from = t.rotation;
		t.LookAt(lookTarget);
		Quaternion to = t.rotation;
		t.rotation = Quaternion.Slerp(from, to, time > 0 ? Mathf.Clamp01(Time.deltaTime / time) : 1f);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed >= time)
		{
			transform.localPosition = startPosition;
			Destroy(this);
			return;
		}
		float fade = 1f - elapsed / time;
		transform.localPosition = startPosition + new Vector3(
			Random.Range(-1f, 1f) * amount.x * fade,
			Random.Range(-1f, 1f) * amount.y * fade,
			Random.Range(-1f, 1f) * amount.z * fade);
	}
}
