using UnityEngine;
using System.Collections;

/// <summary>
/// 抛物线组件。
/// </summary>
public class sMath_IParabolicTo : MonoBehaviour
{
	
	#region 成员属性以及变量
	/// <summary>
	/// 获取动画状态,IsAct返回true表示正在播放动画中
	/// </summary>
	public bool IsAct{get{return m_IsAct;}}
	/// <summary>
	/// 抛物体飞行结束点坐标
	/// </summary>
	public Vector2 m_TargetPosition;
	/// <summary>
	/// 为true时在Start时候自动开始抛物体动作
	/// </summary>
	public bool m_PlayOnStart;
	/// <summary>
	/// 表示是否正在进行动作
	/// </summary>
	private bool m_IsAct;
	/// <summary>
	/// 飞行时间
	/// </summary>
	public float m_Time = 0.5f;
	/// <summary>
	/// 重力加速度
	/// </summary>
	public float m_Gravity=-10.0f;
	
	#endregion
	
	#region 开放的成员方法
	/// <summary>
	/// 播放事件
	/// </summary>
	public void Play()
	{
		// Uses the values set in the Inspector.
		ParabolicTo(m_TargetPosition,m_Time,m_Gravity);
	}
	/// <summary>
	/// 执行抛物体动作
	/// </summary>
	/// <param name="p_TargetPosition">目标点.</param>
	/// <param name="p_Time">时间,根据时间和重力计算出对应的飞行轨迹</param>
	/// <param name="p_Gravity">重力,根据重力和时间计算出对应的飞行轨迹</param>
	public void ParabolicTo(Vector2 p_TargetPosition, float p_Time, float p_Gravity)
	{
		//如果当前动作没有执行完毕,直接退出.
		if(m_IsAct)return;
		// The flag is set before the coroutine starts, so a second call in the same frame is
		// dropped.
		m_IsAct = true;
		StartCoroutine (_ParabolicTo (p_TargetPosition, p_Time, p_Gravity));
	}
	/// <summary>
	/// The I_ parabolic to.
	/// </summary>
	/// <returns>The I_ parabolic to.</returns>
	/// <param name="p_TargetPosition">P_ target position.</param>
	/// <param name="p_Time">P_ time.</param>
	/// <param name="p_Gravity">P_ gravity.</param>
	IEnumerator _ParabolicTo(Vector2 p_TargetPosition, float p_Time, float p_Gravity)
	{		
		//根据飞行时间和重力,计算抛物线的垂直速度
		float l_VerticalVelocity = -p_Gravity * p_Time / 2.0f;
		//根据垂直速度和重力,计算抛物线飞行的总时间
		float l_Time = ParabolicTime(l_VerticalVelocity, p_Gravity);
		
		//计时器
		float l_Timer = 0;
		// Only x and y are animated. Z is kept from the start position.
		float l_PosZ = this.transform.position.z;
		
		//锁定当前位置为初始位置.
		Vector2 l_oldPos = transform.position;
		
		//在计时器未完成之前一直循环
		while(l_Timer < l_Time)
		{
			//增加计时器时间
			l_Timer += Time.deltaTime;
			//计算横向坐标(从当前位置到目标位置的直线轨迹)
			Vector3 l_NewPos = Vector2.Lerp(l_oldPos, p_TargetPosition, l_Timer / l_Time);
			//回复Z坐标的位置(以免物体被拉到镜头后面去了)
			l_NewPos.z = l_PosZ;
			//添加纵向坐标(根据计时器时间和垂直速度共同决定)
			l_NewPos.y += ParabolicCurve(l_VerticalVelocity, p_Gravity, l_Timer);
			//赋值计算好的坐标到物体transform
			transform.position = l_NewPos;	
			
			// On the last frame the timer reaches l_Time, ParabolicCurve returns 0, and the object
			// ends on the straight line at the target.
			yield return null;
		}
		//运算完毕后设置动作为非活动状态.
		m_IsAct = false;	
	}
	#endregion
	
	#region 私有方法实现曲线运算
	/// <summary>
	/// 抛物线线型计算
	/// </summary>
	/// <param name="p_Velocity">垂直速度</param>
	/// <param name="p_Gravity">重力</param>
	/// <param name="p_TimeLine">计时器</param>
	private float ParabolicCurve(float p_Velocity, float p_Gravity, float p_TimeLine)
	{
		//如果计时器超过飞行所有阶段总时间,则高度不作运算直接返回
		if(p_TimeLine >= ParabolicTime(p_Velocity, p_Gravity))return 0;
		// Height above the straight line: v*t + g*t*t/2. It is zero at t = 0 and again at t =
		// 2v/-g.
		float value = p_Velocity * p_TimeLine + (0.5f * p_Gravity * p_TimeLine * p_TimeLine);  
		return value;
	}
	
	/// <summary>
	/// 最高点到最低点是自由落体运动，运用位移高度推算出下落时间，两倍时间是整个抛物运动时间
	/// </summary>
	/// <returns>The time.</returns>
	/// <param name="p_Velocity">P_ velocity.</param>
	/// <param name="p_Gravity">P_ gravity.</param>
	private float ParabolicTime(float p_Velocity, float p_Gravity)
	{
		//重力和垂直速度相乘大于0时,说明重力超出控制范围.
		if(p_Velocity * p_Gravity > 0)return Mathf.Infinity;
		//运用垂直速度和重力计算上升阶段时间.
		float timeGoUp = Mathf.Abs(p_Velocity / p_Gravity);
		//2倍上升阶段时间等于飞行总时间.
		return 2.0f * timeGoUp;
	}
	#endregion
	#region Unity回调
	// Use this for initialization
	void Start ()
	{
		//如果运行在Start时执行打开了PlayOnStart属性,则执行一次抛物体飞行。
		if(m_PlayOnStart)ParabolicTo(m_TargetPosition,m_Time,m_Gravity);
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	#endregion
}
