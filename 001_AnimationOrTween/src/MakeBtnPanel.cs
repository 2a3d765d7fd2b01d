/*
 * Builds a grid of selectable buttons at start and gives each one a gender-specific icon. Start
 * creates num_x by num_y buttons with ids in row-major order and sizes their colliders and
 * sprites. It wires each to this object's SelectorRoot and, when one is enabled, to a drag panel.
 * SetIcons then replaces each button's icon, both at start and when a gender message arrives.
 */
using UnityEngine;

public class MakeBtnPanel : MonoBehaviour
{
	public	GameObject	btnPrefab;
	public	GameObject	rootNode;
	public	GameObject	checkObj;
	public	GameObject	iconPrefab;
	
	public int num_x;
	public int num_y;
	public int num_seg;
	public	float	width;
	public	float	height;
	public	float	dist_x;
	public	float	dist_y = 1.0f;
	
	void Start() {

		int i = 0;
		for ( int yy = 0; yy < num_y; ++yy ) 
		{
			for ( int xx = 0; xx < num_x; ++xx ) 
			{
				GameObject go = Instantiate( btnPrefab ) as GameObject;
				go.transform.parent = rootNode.transform;
				// Rows go downward: button (xx, yy) sits at (xx·dist_x, -yy·dist_y), and its id is
				// yy·num_x + xx.
				go.transform.localPosition	= new Vector3( xx * dist_x, -yy * dist_y, 0.0f );
				go.transform.localScale	= new Vector3( 1.0f, 1.0f, 1.0f );
				go.GetComponent<SelectOneSprite>().selRoot = gameObject.GetComponent<SelectorRoot>();
				go.GetComponent<SelectOneSprite>().Check = checkObj;
				go.GetComponent<SelectOneSprite>().mId = i;
				//小さくしてみた
				go.GetComponent<BoxCollider>().size = new Vector3( width, height, 1.0f );
				go.GetComponent<BoxCollider>().center = new Vector3( 0.0f, 0.0f, 0.0f );
				go.GetComponentInChildren<UISprite>().transform.localScale = new Vector3( width, height, 1.0f );
				UIDraggablePanel	draggablePanel = gameObject.GetComponent<UIDraggablePanel>();
				// Drag forwarding is turned on only when this object has an enabled
				// UIDraggablePanel.
				if( draggablePanel && draggablePanel.enabled ){
					go.GetComponent<UIDragPanelContents>().enabled = true;
					go.GetComponent<UIDragPanelContents>().draggablePanel = draggablePanel;
				}else{
					go.GetComponent<UIDragPanelContents>().enabled = false;
				}
				i++;
			}
		}
		SetIcons( (int)GameResData.avaterData.genderId );
		// Called directly once all buttons exist.
		gameObject.GetComponent<SelectorRoot>().Start();
	}

	/// <summary>
	/// fm 0 selects "M" and any other value "F"; each new icon's sprite name is rewritten from its
	/// template. If the name contains "M0101", the last five characters become the gender letter,
	/// row and column, so "IconM0101" with fm 1, id 7 and num_seg 3 gives "IconF0302". If it
	/// contains "M01", the last three become the letter and id + 1; otherwise the last two become
	/// id + 1.
	/// </summary>
	public void	SetIcons( int fm )
	{
		if( iconPrefab ){
			foreach( Transform child in rootNode.transform ){
				GameObject go = child.gameObject;
				if( null == go.GetComponent<SelectOneSprite>() ){
					continue;
				}
				int id = go.GetComponent<SelectOneSprite>().mId;
				SetButtonIcon	idChanged = go.GetComponentInChildren<SetButtonIcon>();
				if( idChanged == null ){
				}else{
					// Removes any previous icon so that repeated calls do not stack icons.
					Destroy( idChanged.gameObject );
				}
				GameObject icon = Instantiate( iconPrefab ) as GameObject;
				icon.transform.parent = go.transform;
				icon.transform.localPosition = new Vector3 (0.0f, 0.0f,0.0f );
				icon.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
				string str = icon.GetComponentInChildren<UISprite>().spriteName;
				int	pos1 = -1;
				int	pos2 = str.IndexOf("M0101");
				if( pos2 < 0 ){
					pos1 = str.IndexOf( "M01" );
					if( pos1 < 0 ){
						str = str.Substring(0, str.Length - 2 );
					}else{
						str = str.Substring( 0, str.Length - 3 );
						str += (fm==0)? "M" : "F";
					}
				}else{
					str = str.Substring( 0, str.Length - 5 );
					str += (fm==0)? "M" : "F";
				}
				if( pos2 < 0 ){
					icon.GetComponentInChildren<UISprite>().spriteName = str + (id+1).ToString("D2");
				}else{
					// num_seg must be non-zero on this path.
					icon.GetComponentInChildren<UISprite>().spriteName = str + (id/num_seg+1).ToString("D2") + (id%num_seg+1).ToString("D2");
				}
			}
		}
	}

	//性別変更のメッセージを受ける
	void OnGenderSet( int	fm )
	{
		SetIcons( fm );
	}


}
