/*
 * Shows one device member as a list row. Set fills in the nickname and dims transferred members to
 * half alpha, and a tap reports the row index back to the parent popup.
 */
using UnityEngine;

public class DeviceMemberCell : MonoBehaviour 
{	
	private int m_index;
	private UIListItem m_listItem;	
	private SpriteText m_txtNick;
	
	private PopupDeviceMemberList m_parent;
	public DeviceMember m_obj;
	
	public void Set(DeviceMember member, PopupDeviceMemberList parent, int idx)
	{
		SetControl();
		m_obj = member;
		m_parent = parent;
		m_index = idx;
		
		if (m_obj.m_bTransfer)
		{
			m_txtNick.SetColor(new Color(1,1,1,0.5f));
		}
		else 
		{
			m_txtNick.SetColor(new Color(1,1,1,1f));
		}
		m_txtNick.Text = member.m_strID;
	}
	
	private void SetControl()
	{
		m_listItem = GetComponent<UIListItem>();		
		m_txtNick = transform.FindChild("txtNick").GetComponent<SpriteText>();
				
		// The list item calls OnClick by name, so renaming that method breaks taps.
		m_listItem.scriptWithMethodToInvoke = this;
		m_listItem.methodToInvoke = "OnClick";
	}
	
	private void OnClick()
	{
		m_parent.OnSelectList(m_index);
	}
}
