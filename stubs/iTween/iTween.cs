// Stand-in for iTween (Bob Berkebile's tweening library): MoveTo moves an object over the frames.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 m_from, m_to;
	bool m_local;
	float m_time, m_elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>()) Destroy(old);
		var tween = target.AddComponent<iTween>();
		tween.m_local = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.m_from = tween.m_local ? target.transform.localPosition : target.transform.position;
		tween.m_to = tween.m_from;
		if (args.ContainsKey("x")) tween.m_to.x = System.Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) tween.m_to.y = System.Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) tween.m_to.z = System.Convert.ToSingle(args["z"]);
		tween.m_time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
	}

	void Update()
	{
		m_elapsed += Time.deltaTime;
		float t = m_time <= 0f ? 1f : Mathf.Clamp01(m_elapsed / m_time);
		Vector3 p = Vector3.Lerp(m_from, m_to, t);
		if (m_local) transform.localPosition = p;
		else transform.position = p;
		if (t >= 1f) Destroy(this);
	}
}
