using UnityEngine;

namespace SelteMex
{
	/// <summary>
	/// PELDERIX network handler delegate.
	/// </summary>
	public abstract class PELDERIXNetworkHandlerDelegate : MonoBehaviour{
		//call this back when call is success
		public abstract void NetworkCallSuccess (string data);
		
		//call this back when call is failure
		public abstract void NetworkCallFailure (string errorMsg);
	}
}
