/*
 * Bends the track by pushing three global shader values. These are a curve on/off flag, a Vector4
 * offset and a distance, so every material reading them bends together. A scene change picks that
 * scene's offset from curveConfigure and either applies it at once or tweens curveOffset with
 * DOTween under the id "ChangeCurve". While a tween runs, isRealTimeControl makes LateUpdate
 * re-send the values each frame, unless the game is paused or the player's delayed death is
 * pending.
 */
using DG.Tweening;
using UnityEngine;

[System.Serializable]
public class CurveConfigure
{
	[Header("弯曲变化时间")]
	public float changeTime;

	[Header("场景类型")]
	public SceneType sceneType = SceneType.Null;

	[Header("弯曲值")]
	public Vector4 curveOffset = Vector4.zero;
}

public class GameMaterialsController:MonoBehaviour
{
	public static GameMaterialsController Instance;
	
	[Space(20)]
	public bool isRealTimeControl = false;
	
	public bool turnOnCurve = false;

	[SerializeField]
	private SceneType curSceneType;

	[Header("不同跑道场景的弯曲配置")]
	public CurveConfigure[] curveConfigure;
	
	public Vector4 curveOffset = Vector4.zero;
	
	public float curveDis = 1000;

	void Awake()
	{
		Instance = this;
	}

	void LateUpdate()
	{
		if (isRealTimeControl == true && GameData.Instance.IsPause == false && PlayerController.Instance.playerMoveController.isDelayDead == false)
		{
			ChangeMatrials();
		}
	}

	/// <summary>
	/// Resets the globals to straight so nothing stays bent after this component is disabled.
	/// </summary>
	void OnDisable()
	{
		turnOnCurve = false;
		curveOffset = Vector4.zero;
		ChangeMatrials();
	}

	private void ChangeMatrials()
	{
		Shader.SetGlobalFloat("_TurnOnCurve",turnOnCurve == true ? 1 : 0);
		Shader.SetGlobalVector("_UVOffset",curveOffset);
		Shader.SetGlobalFloat("_Dist", curveDis);
	}
	
	/// <summary>
	/// 改变到弯曲
	/// </summary>
	/// <param name="sceneType"></param>
	/// <param name="isAnim"></param>
	public void ChangeCurve(SceneType sceneType,bool isAnim = true)
	{
		// A request for the scene already applied is ignored.
		if (sceneType == curSceneType)
			return;
		
		curSceneType = sceneType;
		
		CurveConfigure conf = null;
		for (int i = 0; i < this.curveConfigure.Length; i++)
		{
			if (this.curveConfigure[i].sceneType == curSceneType)
			{
				conf = this.curveConfigure[i];
				break;
			}
		}

		if (conf == null)
		{
			Debug.LogError("你没配置这个场景的弯曲效果啊 ： "+ sceneType.ToString());
			return;
		}

		ChangeToCurve(conf,isAnim);
	}

	/// <summary>
	/// 改变到直线
	/// </summary>
	/// <param name="isAnim"></param>
	public void ChangeToStright(bool isAnim = true)
	{
		curSceneType = SceneType.Null;
		// Kills any running curve tween first, so an earlier bend cannot keep writing curveOffset
		// while it returns to zero over 3 seconds.
		DOTween.Kill("ChangeCurve");

		if (isAnim == true)
		{
			isRealTimeControl = true;
			
			turnOnCurve = true;
			
			DOTween.To(
				() => { return curveOffset; }, x => curveOffset = x, 
				Vector4.zero, 3)
				.OnComplete(() =>
				{
					isRealTimeControl = false;
					turnOnCurve = false;
					ChangeMatrials();
				})
				.SetId("ChangeCurve");
		}
		else
		{
			turnOnCurve = false;
			ChangeMatrials();
		}
	}

	private void ChangeToCurve(CurveConfigure conf,bool isAnim = true)
	{
		DOTween.Kill("ChangeCurve");
		turnOnCurve = true;

		if (isAnim == true)
		{
			isRealTimeControl = true;
			
			DOTween.To(
					() => { return curveOffset; }, x => curveOffset = x, 
					conf.curveOffset, conf.changeTime)
				.OnComplete(() =>
				{
					isRealTimeControl = false;
				})
				.SetId("ChangeCurve");
		}
		else
		{
			curveOffset = conf.curveOffset;
			ChangeMatrials();
		}
	}

	private void GameStateChange(bool ispause, bool isgameend)
	{
		if (ispause == true)
		{
			DOTween.Pause("ChangeCurve");
		}
		else
		{
			DOTween.Play("ChangeCurve");
		}
	}
}
