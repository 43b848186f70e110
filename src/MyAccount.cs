/*
 * Fills in the account tab from MyInfo and shows the buttons that fit the player's join type. Set
 * must run before the buttons work, because it points their callbacks at this component. A join
 * type of 0 shows the ID and email with the password button, and a join type of 1 shows the ID
 * with the join button.
 */
using UnityEngine;

public class MyAccount : MonoBehaviour {
	public SpriteText	m_txtNick;
	public SpriteText	m_txtEmail;

	public UIButton		m_btnChangeEmail;
	public UIButton		m_btnChangePwd;
	public UIButton		m_btnJoin;

	MyInfo				m_myInfo;

	public PopupChangeJoin	m_popupJoin;
	public PopupChangePwd	m_popupPwd;

	// Use this for initialization
	public void Set () {
		m_myInfo					= MyInfo.instance;
		m_btnChangeEmail.scriptWithMethodToInvoke	= this;
		m_btnChangePwd.scriptWithMethodToInvoke	= this;
		m_btnJoin.scriptWithMethodToInvoke	= this;
		m_btnChangeEmail.methodToInvoke = "OnChangePwd";
		m_btnChangePwd.methodToInvoke = "OnChangePwd";
		m_btnJoin.methodToInvoke = "OnJoin";


		// Join types other than 0 or 1 leave the texts and buttons as they were.
		switch(m_myInfo.m_joinType) {
		case 0:		SetNormal();	break;
		case 1:		SetQuick();		break;
		}
	}
	
	void SetNormal () {
		m_txtNick.Text		= m_myInfo.GetValue(MyInfo.ARG_VALUE.AV_ID);
		m_txtEmail.Text		= m_myInfo.GetValue(MyInfo.ARG_VALUE.AV_EMAIL);

		m_btnChangeEmail.Hide(true);
		m_btnChangePwd.Hide(false);
		m_btnJoin.Hide(true);


	}

	void SetQuick() {
		m_txtNick.Text		= m_myInfo.GetValue(MyInfo.ARG_VALUE.AV_ID);
		m_txtEmail.Text		= string.Empty;

		m_btnChangeEmail.Hide(true);
		m_btnChangePwd.Hide(true);
		m_btnJoin.Hide(false);
	}

	public void OnJoin() {
		m_popupJoin.Show(this);
	}

	public void OnChangePwd() {
		m_popupPwd.Show();
	}
}
