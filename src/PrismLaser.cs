/*
 * Draws a jittered laser segment from the pool that can split into more branches, each a new
 * PrismLaser started at its end point. InitPrism aims the beam and schedules its return to the
 * pool after life seconds. Render rebuilds the points through Hit, sizes the box collider to the
 * drawn line, and spawns at most one branch while the weapon level exceeds the branch number.
 */
using UnityEngine;
using System.Collections;

public class PrismLaser : LaserBeam {

	/// <summary>
	/// Counts branches spawned by this beam; Render stops branching once it is nonzero, and
	/// PoolTheObject resets it for reuse.
	/// </summary>
	int count;
	public float life;
	int branchNo;
	public string JoiningBeam;
	// Use this for initialization
	public void InitPrism (int pIndex, float dam, bool shouldLead, bool canJoin, Vector3 randomPoint, int weaponLevel, int currentBranch, float len, Transform tgt = null) {
		base.Init(pIndex, dam, shouldLead, canJoin, weaponLevel, len);
		branchNo = currentBranch;
		transform.LookAt (randomPoint);
		StartCoroutine (PoolTheObject ());
	}

	IEnumerator PoolTheObject () {
		yield return new WaitForSeconds (life);
		lineRenderer.enabled = false;
		count = 0;
		PoolObj ();
	}

	//draws the main line and joint lines and handles the laser effect
	public override void Render(Collider c) {
		lineRenderer.enabled = true;
		Hit (c);
		lineRenderer.SetColors(color, color);
		lineRenderer.SetWidth(laserWidth, laserWidth);
		for (int i = 0; i < length; i++)
		{
			offset.x = myTransform.position.x + i * myTransform.forward.x + Random.Range(-noise, noise);
			offset.z = i * myTransform.forward.z + Random.Range(-noise, noise) + myTransform.position.z;
			position[i] = offset;
			position[0] = myTransform.position;
			lineRenderer.SetPosition(i, position[i]);
		}
		lineLength = Vector3.Distance(position[0], position[length - 1]);        
		// Collider length is the drawn line plus 2, centred halfway along it.
		box.size = new Vector3(1, 5, lineLength + 2);
		box.transform.position = new Vector3(myTransform.position.x, myTransform.position.y ,myTransform.position.z);
		box.center = new Vector3(0, 0, (lineLength / 2));
		if (endEffect)
			endEffectTransform.position = position[length - 1];
		if (count == 0) {
			// Each branch passes branchNo + 1, so weapon level caps the depth: level 3 starting at
			// branch 1 gives a chain of branches 1, 2 and 3.
			if (_weaponLevel > branchNo) {
				SpawnNewBranch ();
				count++;
			}
		}
	}


	#region Divide line

	public void SpawnNewBranch () {
		GameObject obj = ObjectPool.instance.GetObjectForType (Global.theme.ToString () + JoiningBeam, false, position [length - 1], Quaternion.identity);
		// Aims at a random unit direction in x and z from the end point, with a length argument of
		// 4.
		obj.GetComponent <PrismLaser> ().InitPrism (playerIndex, damage, false, true, position [length - 1] + new Vector3 (Random.Range (-1000.0f, 1000.0f),0,Random.Range(-1000f,1000f)).normalized, _weaponLevel, branchNo + 1, 4.0f);
	}

	#endregion


	//See if laser has hit any enemy
	public override void Hit(Collider c) {
		length = (int)maxLength;
		position = new Vector3[length];
		lineRenderer.SetVertexCount(length);
		if (c != null && c.tag == colTag) {
			// A collider that stays in the beam takes damage at most once every damageTime
			// seconds.
			if (Time.time > nextDamage) {
				DealDamage (c.gameObject);
				nextDamage = Time.time + damageTime;
			}
		}

	}

	public void UpdateLength () {
		// Unlike Hit, this damages every Enemy-tagged collider along the ray up to maxLength, with
		// no damageTime gap.
		RaycastHit[] hits = Physics.RaycastAll(myTransform.position, myTransform.forward, maxLength);
		for (int i = 0; i < hits.Length; i++) {
			if (hits [i].collider.tag == "Enemy") {
				DealDamage (hits [i].collider.gameObject);
			}
		}
		length = (int)maxLength;
		position = new Vector3[length];
		lineRenderer.SetVertexCount(length);
	}
}
