/*
 * Holds two integers, a gem amount and a cash amount, with no behavior.
 */
using UnityEngine;

public class GemItem
{
	public int m_gem;
	public int m_cash;
}
