using System.Collections.Generic;
using UnityEngine;

public class EquipPlaneAnimator : MonoBehaviour 
{
	public bool testMode;
	[HideInInspector]
	public Animator anim;
	
	public List<GameObject> particleGOList = new List<GameObject>();

	private void OnEnable()
	{
		anim = GetComponentInChildren<Animator>();
		// AlwaysAnimate keeps the animation running even when the model is off screen.
		anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
	}

	private void OnDisable()
	{
		anim = GetComponentInChildren<Animator>(true);
		// The Animator is looked up again because OnDisable can run before Init or OnEnable has
		// set it; the object is already inactive here, so the search includes inactive children.
		anim.cullingMode = AnimatorCullingMode.CullCompletely;
	}

	public void Init()
	{
		anim = GetComponentInChildren<Animator>();
		anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
	}
	
	public void Idle()
	{
		anim.SetTrigger("idleTrigger");
	}
	
	public void Show()
	{
		anim.SetTrigger("showTrigger");
	}
	
	public void Dead()
	{
		anim.SetTrigger("deadTrigger");
	}

	public void SetParticleActive(bool isActive)
	{
		// Null entries are skipped so destroyed particle objects do not throw.
		for(int i = 0; i < particleGOList.Count; i++)
		{
			if(particleGOList[i] != null)
			{
				particleGOList[i].SetActive(isActive);
			}
		}
	}

}
