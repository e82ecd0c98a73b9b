/*
 * Keeps a Rigidbody on the ground below it by switching it between kinematic and simulated on each
 * fixed step. HandleGroundPos first rechecks a grounded body with a short ray, either snapping it
 * to the height GroundRay stored in _hitPos or releasing it to gravity, and then lets GroundRay
 * look for ground again. The landing rotation runs only on the step that turns physics off.
 */
using System;
using UnityEngine;

namespace IOGame
{
	public class GroundChecker : MonoBehaviour
	{
		public bool DisableGroundDetection { get; set; }

		public bool GiveRotation { get; set; }

		public float MinDistanceFromGround
		{
			get
			{
				return this.minDistanceFromGround;
			}
		}

		public bool InGround { get; private set; }

		private void Awake()
		{
			this._rigidbody = base.GetComponent<Rigidbody>();
			this._transform = base.transform;
		}

		private void FixedUpdate()
		{
			this.HandleGroundPos();
		}

		private void HandleGroundPos()
		{
			if (this.DisableGroundDetection)
			{
				return;
			}
			if (this.InGround)
			{
				if (Physics.Raycast(this._transform.position, Vector3.down, this.minDistanceFromGround, this.groundLayer))
				{
					// _hitPos comes from the last successful GroundRay, so this snaps to that
					// height, not to this ray's hit; x and z stay where the body moved.
					this._transform.position = new Vector3(this._transform.position.x, this._hitPos.y, this._transform.position.z);
					this.DeactivateRigidbody();
				}
				else
				{
					this.InGround = false;
					this.ActivateRigidbody();
				}
			}
			// This runs even after the InGround branch, so a body released on this step can land
			// again at once if GroundRay accepts a hit.
			if (this.GroundRay())
			{
				this.InGround = true;
				if (!this._rigidbodyDisabled)
				{
					this.DeactivateRigidbody();
					RaycastHit slopeHit;
					// Tilts up toward the ground normal under a point one unit ahead when
					// GiveRotation is set and that ray hits, and otherwise back to world up.
					// Multiplying before the current rotation keeps the facing.
					this._transform.rotation = ((this.GiveRotation && Physics.Raycast(this._transform.position + this._transform.forward, Vector3.down, out slopeHit, this.minDistanceFromGround, this.groundLayer)) ? Quaternion.FromToRotation(this._transform.up, slopeHit.normal) : Quaternion.FromToRotation(this._transform.up, Vector3.up)) * this._transform.rotation;
				}
			}
		}

		private bool GroundRay()
		{
			RaycastHit sphereHit;
			RaycastHit rayHit;
			// Accepts a hit only when a sphere swept over minDistanceFromGround less the radius
			// and a ray reaching maxSphereDistance both hit, at points more than one radius apart.
			// The sphere hit must also be lower, or more than half a radius higher. With radius
			// 0.5, a sphere hit 0.2 above the ray hit is rejected.
			if (Physics.SphereCast(this._transform.position, this.sphereRadius, Vector3.down, out sphereHit, this.minDistanceFromGround - this.sphereRadius, this.groundLayer) && Physics.Raycast(this._transform.position, Vector3.down, out rayHit, this.maxSphereDistance, this.groundLayer) && sphereHit.point != rayHit.point && (sphereHit.point - rayHit.point).magnitude > this.sphereRadius && (sphereHit.point.y < rayHit.point.y || sphereHit.point.y - rayHit.point.y > this.sphereRadius / 2f))
			{
				this._hitPos = new Vector3(this._transform.position.x, sphereHit.point.y, this._transform.position.z);
				return true;
			}
			return false;
		}

		public void DisableGroundCheck()
		{
			this.DisableGroundDetection = true;
		}

		public void EnableGroundCheck()
		{
			this.DisableGroundDetection = false;
		}

		private void DeactivateRigidbody()
		{
			// Clearing velocities before going kinematic means no motion carries over when
			// ActivateRigidbody turns physics back on.
			this._rigidbody.velocity = Vector3.zero;
			this._rigidbody.angularVelocity = Vector3.zero;
			this._rigidbody.isKinematic = true;
			this._rigidbody.useGravity = false;
			this._rigidbodyDisabled = true;
			this.InGround = true;
		}

		private void ActivateRigidbody()
		{
			this._rigidbody.isKinematic = false;
			this._rigidbody.useGravity = true;
			this._rigidbodyDisabled = false;
			this._rigidbody.AddForce(400f * this._transform.forward, ForceMode.Force);
		}

		[Range(0f, 10f)]
		[SerializeField]
		private float minDistanceFromGround;

		[SerializeField]
		private LayerMask groundLayer;

		[SerializeField]
		private float sphereRadius;

		[SerializeField]
		private float maxSphereDistance;

		private Rigidbody _rigidbody;

		private Transform _transform;

		private Vector3 _hitPos;

		private bool _rigidbodyDisabled;
	}
}
