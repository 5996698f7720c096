/*
 * Calls OccluderOn on the inherited ho at Start and each enable.
 */
using UnityEngine;

public class OccluderController : HighlightingController
{
	int ox = -220;
	int oy = 20;

	void Start()
	{
		this.ho.OccluderOn();
	}

	void OnEnable()
	{
		this.ho.OccluderOn();
	}
}
