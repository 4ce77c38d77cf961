/*
 * A pooled level segment with child start and end markers that are used to chain segments
 * together. A timer started in Awake calls OnModulUpdate, which returns the module to the pool at
 * the end of the frame once its end marker is left of the mover's left border. The destroyed flag
 * follows the enabled state, so a module is disposed at most once per activation.
 */
using UnityEngine;
using System.Collections;

public class Modul : PooledObject  {

	public enum AttachPointType {
		START,
		END
	}
	protected ModulStartPoint startPoint;
	protected ModulEndPoint endPoint;

	protected NormalGameTimer modulTimer;

	protected bool destroyed = true;

	public ModulEndPoint GetEndPoint ()
	{
		return endPoint;
	}

	public ModulStartPoint GetStartPoint ()
	{
		return startPoint;
	}

	protected virtual void Awake() {
		destroyed = true;
		startPoint = GetComponentInChildren<ModulStartPoint> ();
		endPoint = GetComponentInChildren<ModulEndPoint> ();
		CreateModulTimer ();
	}

	protected virtual void OnEnable() {
		destroyed = false;
	}

	protected virtual void OnDisable() {
		destroyed = true;
	}

	protected virtual void OnModulUpdate(float t, bool isEnd) {
		if (!destroyed && IsLeftDeletionPoint ()) {
			StartCoroutine(AutoDestroyModul());
		}
	}

	IEnumerator AutoDestroyModul() {
		yield return new WaitForEndOfFrame ();
		DestroyModul ();
	}

	void CreateModulTimer() {
		modulTimer = new NormalGameTimer ();
		modulTimer.TimerHandler += OnModulUpdate;
		modulTimer.StartTimer (3);		
	}

	void DestroyModulTimer() {
		if (modulTimer != null && modulTimer.TimerHandler != null) {
			modulTimer.TimerHandler -= OnModulUpdate;			
		}
	}

	public virtual void DestroyModul() {
		// Repeated calls, including an auto-destroy after a manual one, do nothing until the
		// module is enabled again.
		if (!destroyed) {
			destroyed = true;
			ObjectManager.Instance.Dispose(this);
		}
	}

	public void MoveToPoint(Vector3 targetPoint, AttachPointType attachPointType) {
		transform.position = targetPoint;
		Vector3 sPosModuloOffset;
		if(attachPointType == AttachPointType.START) {
			sPosModuloOffset = GetStartPoint().transform.position;
		}else{
			sPosModuloOffset = GetEndPoint().transform.position;			
		}
		// Shifts the module by the gap between its origin and the chosen marker. With the start
		// marker 2 units left of the origin, placing at x=10 puts the origin at 12 and the marker
		// at 10.
		Vector3 diff = transform.position - sPosModuloOffset;
		transform.position += diff;
	}

	protected bool IsLeftDeletionPoint() {
		if (endPoint != null) {
			if (endPoint.transform.position.x < Mover.Instance.leftBorder.position.x) {
				return true;
			}
		}
		return false;
	}

	protected bool IsRightDeletionPoint() {
		if (startPoint != null) {
			if (startPoint.transform.position.x > Mover.Instance.rightBorder.position.x) {
				return true;
			}
		}
		return false;
	}
}
