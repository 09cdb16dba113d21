/*
 * Turns a horizontal or vertical drag into panel moves. While the pointer is down, the current
 * panel of the UIPanelManager on this object is offset from this object's position by the drag
 * distance times speed. On release, a drag that last measured more than 30 pixels moves forward
 * when negative and back when positive, and tells loja which way. Touches are read first, and the
 * mouse is read only on platforms other than iPhone and Android.
 */
using UnityEngine;

public class DragablePanels : MonoBehaviour {
	
	public UIPanelManager manager;
	/// <summary>
	/// Optional receiver of the "moveDir" or "moveEsq" message after a swipe.
	/// </summary>
	public MonoBehaviour loja;
	public dir direcao = dir.X;
	
	public float speed = 0.4f;
	
	/// <summary>
	/// When set, a pointer whose ray misses this collider ends the frame early, leaving the panel
	/// and prevdelta as they were.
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
		// The component on this object replaces any value set in the inspector.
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
				lastp = Input.touches[0].position;
		
			}
			if(direcao == dir.X)
				delta = t.position.x - lastp.x;
			if(direcao == dir.Y)
				delta = t.position.y - lastp.y;
			if(t.phase == TouchPhase.Ended && Mathf.Abs(prevdelta) > 30)
				{
					if(prevdelta<0)
					{
						manager.MoveForward();
						if(loja){loja.SendMessage("moveDir");}
					}
					else
					{
						manager.MoveBack();
						if(loja){loja.SendMessage("moveEsq");}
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
				lastp = Vector3.zero;
			}
			if(Input.GetMouseButtonUp(0) && Mathf.Abs(prevdelta) > 30)
			{
				if(prevdelta<0)
					{
					manager.MoveForward();
						if(loja){loja.SendMessage("moveDir");}
					}
					else
					{
						manager.MoveBack();
						if(loja){loja.SendMessage("moveEsq");}
					}
					lastp = Vector3.zero;
				
			}
			
		}
			camStart=transform.position;
		if(manager.CurrentPanel)
		{
			if(direcao == dir.X)
				manager.CurrentPanel.gameObject.transform.position = new Vector3 (camStart.x+(delta*speed), camStart.y, camStart.z);
			if(direcao == dir.Y)
				manager.CurrentPanel.gameObject.transform.position = new Vector3 (camStart.x, camStart.y+(delta*speed), camStart.z);
			
		}
		
		prevdelta = delta;
	}

}
