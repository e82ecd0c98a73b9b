using UnityEngine;

namespace IOGame
{
	/// <summary>
	/// Keeps the first instance as the singleton and destroys later ones.
	/// </summary>
	public class IOCameraChanger : MonoBehaviour
	{
		public static IOCameraChanger Instance
		{
			get
			{
				return IOCameraChanger._instance;
			}
		}

		private void Awake()
		{
			if (IOCameraChanger._instance == null)
			{
				IOCameraChanger._instance = this;
			}
			else
			{
				Object.Destroy(base.gameObject);
			}
			// Still runs on a duplicate being destroyed, since Destroy takes effect only at the
			// end of the frame.
			this.ChangeStartCameraToGameCamera();
		}

		public void ChangeStartCameraToGameCamera()
		{
			this.startCamera.SetActive(false);
			this.gameCamera.SetActive(true);
		}

		public void DisablePlayerFollowCam()
		{
			this.gameCamera.SetActive(false);
		}

		/// <summary>
		/// The start camera shows the whole arena.
		/// </summary>
		public void PlayerStrategicCamera()
		{
			this.startCamera.SetActive(true);
		}

		/// <summary>
		/// A random point on the arena's floor, inside the bounds the cameras show.
		/// </summary>
		public Vector3 RandomPointInBounds()
		{
			Bounds area = this.bounds.bounds;
			return new Vector3(Random.Range(area.min.x, area.max.x), area.max.y, Random.Range(area.min.z, area.max.z));
		}

		[SerializeField]
		private GameObject startCamera;

		[SerializeField]
		private GameObject gameCamera;

		[SerializeField]
		private Collider bounds;

		private static IOCameraChanger _instance;
	}
}
