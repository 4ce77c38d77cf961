/*
 * Pooled gate whose label shows a stage number and which exposes start and end transforms.
 */
using UnityEngine;

public class SectionGate : PooledObject
{
	public UILabel stageNumberLabel;
	public Transform startPoint;
	public Transform endPoint;

	public void SetStageNumber(int p)
	{
		stageNumberLabel.text = p.ToString();
	}
}
