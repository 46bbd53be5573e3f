using UnityEngine;

///	<summary>
///	Чтобы сделать sprite перед или за UIWidget. Укажите targer - сам виджет, который надо задать рисовать позади или перед. 
///	И укажите Type = BACK, если надо рисовать позади, FRONT - если перед
///	</summary>
public class SetRenderQueue : MonoBehaviour
{
	public enum RenderType {
		FRONT,
		BACK,
		EQUAL,
		MANUAL
	}

	public int renderQueue = 3000;
	public  UIWidget	m_target;
	public  RenderType	m_type;

	Renderer[] m_renderers;
	int		m_lastQueue = 0;


	void OnDestroy ()
	{
	}

	// Use this for initialization
	void Start ()
	{
		// Renderers are collected once, so children added later are not updated.
		m_renderers = this.GetComponentsInChildren<Renderer>();
	}
	
	void FixedUpdate ()
	{
		if (this.m_target == null || this.m_target.drawCall == null) return;

		// FRONT and BACK sit one queue step from the target's draw call, so a target at 3000 gives
		// 3001 or 2999.
		int queue = this.m_target.drawCall.finalRenderQueue;
		if (this.m_type != RenderType.EQUAL && this.m_type != RenderType.MANUAL) {
			queue += (this.m_type == RenderType.FRONT) ? 1 : -1;
		}
		if (this.m_type == RenderType.MANUAL)
		{
			queue = this.renderQueue;
		} else {
			// renderQueue mirrors the computed value outside MANUAL so the inspector shows it.
			this.renderQueue = queue;
		}

		// Materials are written only on change. sharedMaterial is used, so every object sharing
		// that material moves too.
		if (m_lastQueue != queue) {
			m_lastQueue = queue;
			foreach(Renderer rend in m_renderers) {
				rend.sharedMaterial.renderQueue = m_lastQueue;
			}
		}
	}
}
