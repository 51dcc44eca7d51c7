using System.Collections.Generic;
using UnityEngine;

// Values kept on an object by name, for whoever finds the object later.
public class MetaBase : MonoBehaviour
{
	public Dictionary<string, object> meta = new Dictionary<string, object>();
}
