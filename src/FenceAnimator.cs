using UnityEngine;

public class FenceAnimator : MonoBehaviour
{
	[SerializeField] private float _animationSpeed;
	[SerializeField] private bool _animate;

	private float _offset;
	private Renderer _localMaterial;

	/// <summary>
	/// Visibility callbacks toggle _animate, so the texture scrolls only while some camera renders
	/// this object.
	/// </summary>
	void OnBecameVisible () {
		_animate = true;
	}

	void OnBecameInvisible () {
		_animate = false;
	}
	void Start () {
		_localMaterial = GetComponent<MeshRenderer> ();		
	}
	
	// Update is called once per frame
	void Update () {
		if (_animate) {
			animate();
		}
	}

	void animate(){
		// Offset comes from absolute time, not accumulated: speed 0.5 at time 4 gives offset 2.
		_offset = Time.time * _animationSpeed;		
		
		// Only the horizontal offset moves.
		_localMaterial.material.SetTextureOffset( "_MainTex", new Vector2( _offset , 0 ) );
	}

}
