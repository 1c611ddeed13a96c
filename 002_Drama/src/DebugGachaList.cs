/*
 * Builds a grid of debug gacha buttons from server gacha packs. SetItems instantiates one prefab
 * per pack, appends the pack id and discounted point to its label, names the GameObject after the
 * id and routes its click to OnClicked_Btn. OnClicked_Btn parses the name back to an int and
 * passes it to the callback stored by SetCallback, so SetCallback must be called before any click.
 */
using System;
using UnityEngine;
using Valletor.Misc;


public class DebugGachaList : MonoBehaviour {

  //-----------------------------------------
  // SERIALIZE FIELD
  SvGachaPack[] gachas;
  public GameObject gacha_btn_prefab;
  public UIGrid m_grid;


  //-----------------------------------------
  // PRIVATE MEMBER
  DbgGachaButton[] m_btns;
  class DbgGachaButton
  {
    public SvGachaPack gacha;
    public UILabel label;
    public UIEventListener listner;
    public void Set(GameObject go, SvGachaPack gacha)
    {
      label = go.GetComponentInChildren<UILabel>();
      label.text = label.text+"\nガチャID:"+gacha.id.ToString()+"\nCp:"+gacha.state_1.discounted_point.ToString();
      listner = go.GetComponentInChildren<UIEventListener>();
      go.name = gacha.id.ToString();
      this.gacha = gacha;
    }
  }

  public void SetItems(SvGachaPack[] gachas )
  {
    this.m_btns = new DbgGachaButton[gachas.Length];

    if (this.gacha_btn_prefab != null)
    {
      for( int i = 0; i < gachas.Length; ++i )
      {

        GameObject go = (GameObject)GameObject.Instantiate(gacha_btn_prefab);
        this.m_btns[i] = new DbgGachaButton();
        this.m_btns[i].Set( go, gachas[i] );
        this.m_btns[i].listner.onClick = OnClicked_Btn;
        this.m_grid.AddChild( go.transform );
        go.transform.localScale = Vector3.one;

      }
    }
  }

  Action<int> eventDoGacha;
  public void SetCallback( Action<int> callback )
  {
    this.eventDoGacha = callback;
  }

  void OnClicked_Btn(GameObject go)
  {
    // The gacha id round-trips through go.name, and int.Parse throws if the name is not numeric.
    int idx = int.Parse(go.name);
    this.eventDoGacha(idx);
  }
}
