/*
 * Sets up one UI piece from a type and a home position: setData records its type and where it
 * belongs, builds its image "pian_<type>" plus a shadow when where is "answer", then moves it
 * home; setDef returns it there and shows the shadow again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TieBing : MonoBehaviour
{
	private static TieBing selt;
	public static TieBing gSelect{
		get{ 
			return selt;
		}
		set{
			selt = value;
		}
	}
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	private Vector3 dp;
	private Vector3 defPos{
		set{ 
			dp = value;
		}
		get{ 
			return dp;
		}
	}

	private string m_where;
	public string mWhere{
		get{ 
			return m_where;
		}
		set{ 
			m_where = value;
		}
	}

	private string mspriteName;
	public string mType{
		get{ 
			return mspriteName;
		}
		set{ 
			mspriteName = value;
		}
	}

	private Image sw;
	private Image shadow{
		get{ 
			return sw;
		}
		set{ 
			sw = value;
		}
	}

	public void setData(string type,Vector3 pos,string where){
		defPos = pos;
		mWhere = where;
		mType = type;
		// Only "answer" pieces get a shadow, offset (3, -4); closeShadow and setDef skip it when
		// absent.
		if (where == "answer") {
			shadow = UguiMaker.newImage ("shadow", transform, "weightlifting_sprite","shadow_tie",true,LoadResourcesEnum.Ab);
			shadow.transform.localPosition = new Vector3 (3, -4, 0);
		}
		Image t=UguiMaker.newImage ("tie", transform, "weightlifting_sprite","pian_"+mType,true,LoadResourcesEnum.Ab);
		setDef ();
	}

	public void closeShadow(){
		if (null != shadow) {
			shadow.enabled = false;
		}
	}

	public void setDef(){
		transform.localPosition = defPos;
		if (null != shadow) {
			shadow.enabled = true;
		}
	}
}
