/*
 * Reads swipes the same way as DragablePanels but moves no panel. A release after a drag of more
 * than 30 pixels sends "next" to loja for a leftward or downward drag and "prev" for the other
 * way, names that match DownloadedTrackLoad's methods.
 */
using UnityEngine;

public class DragablePanelsTrack : MonoBehaviour {
	
	public UIPanelManager manager;
	/// <summary>
	/// Receives the next and prev messages; without it a swipe does nothing.
	/// </summary>
	public MonoBehaviour loja;
	public dir direcao = dir.X;
	
	public float speed = 0.4f;
	
	/// <summary>
	/// When set, touches or clicks whose ray misses this collider are ignored for that frame.
	/// </summary>
	public Collider col;
	public Camera cam;
	
	float prevdelta=0;
	Vector3 camStart; 
	private Vector3 lastp;
	
	public enum dir
	{
		X,
		Y
	}
	
	// Use this for initialization
	void Start () {  
		camStart=transform.position;
		manager = gameObject.GetComponent<UIPanelManager>();
		
	}
	
	// Update is called once per frame
	void Update () {
		float delta = 0;
		if(Input.touchCount>0)
		{
			Touch t = Input.touches[0];
			
			if(col)
			{
				Ray r = cam.ScreenPointToRay(t.position);
				RaycastHit h = new RaycastHit();
				if(!col.Raycast(r,out h,Mathf.Infinity))
				{
					return;
				}
			}
			if(t.phase == TouchPhase.Began)
			{
				// The press point; delta is measured from it every frame until release.
				lastp = Input.touches[0].position;
				
			}
			if(direcao == dir.X)
				delta = t.position.x - lastp.x;
			if(direcao == dir.Y)
				delta = t.position.y - lastp.y;
			// This tests the previous frame's delta, the same rule as the mouse release below,
			// where delta is already 0 on the mouse-up frame.
			if(t.phase == TouchPhase.Ended && Mathf.Abs(prevdelta) > 30)
			{
				if(prevdelta<0)
				{
					if(loja){loja.SendMessage("next");}
				}
				else
				{
					if(loja){loja.SendMessage("prev");}
				}
				lastp = Vector3.zero;
				
			}
		}
		else if ( Application.platform != RuntimePlatform.IPhonePlayer &&  Application.platform != RuntimePlatform.Android)
		{
			if(Input.GetMouseButton(0))
			{
				if(col)
				{
					Ray r = cam.ScreenPointToRay(Input.mousePosition);
					RaycastHit h = new RaycastHit();
					if(!col.Raycast(r,out h,Mathf.Infinity))
					{
						return;
					}
				}
				if(Input.GetMouseButtonDown(0))
				{
					lastp = Input.mousePosition;
					
				}
				if(direcao == dir.X)
					delta = Input.mousePosition.x - lastp.x;
				else if(direcao == dir.Y)
					delta = Input.mousePosition.y - lastp.y;
				
			}
			else
			{
				// With the button up the press point is cleared, so delta is 0 on the release
				// frame and the test relies on prevdelta.
				lastp = Vector3.zero;
			}
			if(Input.GetMouseButtonUp(0) && Mathf.Abs(prevdelta) > 30)
			{
				if(prevdelta<0)
				{
					if(loja){loja.SendMessage("next");}
				}
				else
				{
					if(loja){loja.SendMessage("prev");}
				}
				lastp = Vector3.zero;
				
			}
			
		}
		camStart=transform.position;
		prevdelta = delta;
	}
	
}
