/*
 * Reapplies the render queues of this object's materials every frame, using 3000 by default.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
	[SerializeField]
	protected int[] m_queues = new int[] { 3000 };
	

	protected void Update()
	{
		if( GetComponent<Renderer>() )
		{
			DoMaterials ();
		}
		else
		{
			DoMaterial ();
		}
	}

	public void DoMaterials()
	{
		Material[] mats = GetComponent< Renderer >().materials;
		// Queues apply by index, up to the shorter of the material and queue arrays.
		for( int i = 0; i < mats.Length && i < m_queues.Length; i++ )
		{
			mats[ i ].renderQueue = m_queues[ i ];
		}
	}
	public void DoMaterial()
	{
		Material mat = null;
		// Without a Renderer, a UI Image or else a Text supplies the material, which takes only
		// the first queue.
		if( GetComponent< Image >() )
		{
			mat = GetComponent<Image> ().material;
		}
		else if( GetComponent< Text >() )
		{
			mat = GetComponent<Text> ().material;
		}
		mat.renderQueue = m_queues[ 0 ];
	}
}
