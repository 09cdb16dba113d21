// Stand-in for the engine's physics, plain: bodies move by their velocity, wheels drive and steer them; no gravity, no collisions, rays hit nothing.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public float angularDrag = 0.05f;
		public float mass = 1f;
		public Vector3 centerOfMass;
		public bool isKinematic;
		internal Vector3 force;

		public void AddForce(Vector3 force) { this.force += force; }

		public void AddRelativeForce(Vector3 force) { this.force += transform.TransformDirection(force); }
	}

	public class Collider : Component
	{
		public bool isTrigger;

		/// <summary>Rays hit nothing here.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip;
		public float extremumValue;
		public float asymptoteSlip;
		public float asymptoteValue;
		public float stiffness;
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public struct WheelHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float forwardSlip;
		public float sidewaysSlip;
	}

	public class WheelCollider : Collider
	{
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public float radius = 0.5f;
		public float suspensionDistance = 0.3f;
		public Vector3 center;
		public WheelFrictionCurve forwardFriction;
		public WheelFrictionCurve sidewaysFriction;
		public JointSpring suspensionSpring;
		internal float wheelRpm;
		internal float lateralSpeed;

		public float rpm { get { return wheelRpm; } }

		/// <summary>The wheels are always on the ground.</summary>
		public bool isGrounded { get { return true; } }

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			hit.point = transform.TransformPoint(center) - transform.up * radius;
			hit.normal = transform.up;
			hit.sidewaysSlip = lateralSpeed;
			return true;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider collider;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collision
	{
		public Collider collider;
	}

	public static class Physics
	{
		// Tuned so a car's motor torques (tens to hundreds, on a mass of about 300) give tens of units a second in a few seconds.
		const float TorqueToForce = 20f;
		const float WheelBase = 3f;
		// How fast the yaw follows the steering (1/s) and how fast the tyres stop sliding sideways (1/s).
		const float YawResponse = 5f;
		const float LateralGrip = 8f;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		/// <summary>One fixed step: forces, wheels, drag, then motion of every active non-kinematic body.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				if (body.isKinematic)
				{
					body.force = Vector3.zero;
					continue;
				}
				body.velocity += body.force / body.mass * dt;
				body.force = Vector3.zero;
				WheelCollider[] wheels = body.GetComponentsInChildren<WheelCollider>();
				if (wheels.Length > 0) Drive(body, wheels, dt);
				body.velocity *= Math.Max(0f, 1f - body.drag * dt);
				body.angularVelocity *= Math.Max(0f, 1f - body.angularDrag * dt);
				Transform t = body.transform;
				t.position += body.velocity * dt;
				if (body.angularVelocity != Vector3.zero)
					t.rotation = Quaternion.Euler(body.angularVelocity * (Mathf.Rad2Deg * dt)) * t.rotation;
			}
		}

		// Grounded wheels keep the body on its own plane: motor torque pushes it along its forward axis, brakes slow it,
		// the steering wheels turn it at a yaw rate of speed * tan(steer) / wheelbase, and sideways sliding dies out.
		static void Drive(Rigidbody body, WheelCollider[] wheels, float dt)
		{
			Transform t = body.transform;
			Vector3 forward = t.forward, right = t.right;
			float speed = Vector3.Dot(body.velocity, forward);
			float lateral = Vector3.Dot(body.velocity, right);
			float torque = 0f, brake = 0f, steer = 0f;
			int steering = 0;
			foreach (WheelCollider w in wheels)
			{
				torque += w.motorTorque;
				brake += Math.Abs(w.brakeTorque);
				if (w.steerAngle != 0f)
				{
					steer += w.steerAngle;
					steering++;
				}
			}
			speed += TorqueToForce * torque / body.mass * dt;
			float slow = TorqueToForce * brake / body.mass * dt;
			speed = Math.Abs(speed) <= slow ? 0f : speed - Math.Sign(speed) * slow;
			lateral *= Math.Max(0f, 1f - LateralGrip * dt);
			body.velocity = forward * speed + right * lateral;

			if (steering > 0) steer = Math.Clamp(steer / steering, -60f, 60f);
			float yaw = speed * (float)Math.Tan(steer * Mathf.Deg2Rad) / WheelBase;
			Vector3 spin = body.angularVelocity;
			body.angularVelocity = new Vector3(spin.x, spin.y + (yaw - spin.y) * Math.Min(1f, YawResponse * dt), spin.z);

			foreach (WheelCollider w in wheels)
			{
				w.wheelRpm = speed / (2f * (float)Math.PI * w.radius) * 60f;
				w.lateralSpeed = lateral;
			}
		}
	}
}
