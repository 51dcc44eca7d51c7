// Stand-in for Fabric's Fabric.Twitter.TwitterComponent: the object that receives the Twitter kit's callbacks; none arrive here.
using UnityEngine;

namespace Fabric.Twitter
{
	public class TwitterComponent : MonoBehaviour
	{
	}
}
