// Stand-in for the VisCircle plug-in's PowerUpAnimation (a field type of PlayFruitUIStaict; never called).
using UnityEngine;

namespace VisCircle
{
	public class PowerUpAnimation : MonoBehaviour
	{
	}
}
