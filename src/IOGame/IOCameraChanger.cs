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
			this.ChangeStartToCameraGameCamera();
		}

		public void ChangeStartToCameraGameCamera()
		{
			this.startCamera.SetActive(false);
			this.gameCamera.SetActive(true);
		}

		[SerializeField]
		private GameObject startCamera;

		[SerializeField]
		private GameObject gameCamera;

		private static IOCameraChanger _instance;
	}
}
