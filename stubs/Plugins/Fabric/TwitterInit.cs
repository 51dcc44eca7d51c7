// Stand-in for Fabric's Fabric.Internal.Twitter.TwitterInit: the scene object that sets up the Twitter kit when it wakes.
using UnityEngine;

namespace Fabric.Internal.Twitter
{
	public class TwitterInit : MonoBehaviour
	{
		void Awake()
		{
			global::Fabric.Twitter.Twitter.Init();
		}
	}
}
