namespace DragonBones
{
    /**
     * 动画更新接口。
     * 实现该接口的实例可以加入 WordClock 实例，由 WordClock 统一更新时间。
     * @see dragonBones.WorldClock
     * @version DragonBones 5.0
     * @language zh_CN
     */
    public interface IAnimateble
    {
        /// <summary>
        /// passedTime is the step supplied by the clock that drives this instance.
        /// </summary>
        void AdvanceTime(float passedTime);

        /// <summary>
        /// This is the WorldClock that advances this instance. It is settable so the instance can
        /// be moved between clocks.
        /// </summary>
        WorldClock clock { get; set; }
    }

    /**
     * 动作类型。
     * @version DragonBones 5.0
     * @language zh_CN
     */
    public enum ActionType
    {
        /// <summary>
        /// None is -1, so default(ActionType), which is 0, is Play, not None.
        /// </summary>
        None = -1,
        /**
         * 播放一个动画。
         * @version DragonBones 5.0
         * @language zh_CN
         */
        Play = 0
    }

    /**
     * 动画淡出模式。
     * @version DragonBones 4.5
     * @language zh_CN
     */
    public enum AnimationFadeOutMode
    {
        /** 
         * 不淡出动画。
         * @version DragonBones 4.5
         * @language zh_CN
         */
        None = 0,
        /** 
         * 淡出同层的动画。
         * @version DragonBones 4.5
         * @language zh_CN
         */
        SameLayer = 1,
        /** 
         * 淡出同组的动画。
         * @version DragonBones 4.5
         * @language zh_CN
         */
        SameGroup = 2,
        /** 
         * 淡出同层并且同组的动画。
         * @version DragonBones 4.5
         * @language zh_CN
         */
        SameLayerAndGroup = 3,
        /** 
         * 淡出所有动画。
         * @version DragonBones 4.5
         * @language zh_CN
         */
        All = 4
    }

    /**
     * 动画混合类型。
     * @version DragonBones 5.1
     * @language zh_CN
     */
    internal enum TweenType
    {
        /** 
         * 不对动画进行补间。
         * @version DragonBones 5.1
         * @language zh_CN
         */
        None = 0,
        /** 
         * 仅对第一个动画状态的第一轮循环进行淡入淡出(用于第一个动画状态的替换和新增)。
         * @version DragonBones 5.1
         * @language zh_CN
         */
        Once = 1,
        /** 
         * 一直对动画状态进行淡入淡出(用于第二个动画状态的替换和新增)。
         * @version DragonBones 5.1
         * @language zh_CN
         */
        Always = 2
    }

    /**
     * 骨架类型。
     * @version DragonBones 3.0
     * @language zh_CN
     */
    public enum ArmatureType
    {
        /// <summary>
        /// default(ArmatureType) is Armature (0), not None.
        /// </summary>
        None = -1,
        /**
         * 普通骨架。
         * @version DragonBones 3.0
         * @language zh_CN
         */
        Armature = 0,
        /**
         * 影片剪辑骨架。
         * @version DragonBones 3.0
         * @language zh_CN
         */
        MovieClip = 1,
        /**
         * [自定义序列化文件格式而定义的扩展类型](https://github.com/DragonBones/Tools/)
         * @version DragonBones 5.0
         * @language zh_CN
         */
        Stage = 2
    }

    /**
     * 混合模式。
     * @version DragonBones 3.0
     * @language zh_CN
     */
    public enum BlendMode
    {
        /// <summary>
        /// None is -1, so default(BlendMode) is Normal.
        /// </summary>
        None = -1,
        Normal = 0,
        Add = 1,
        Alpha = 2,
        Darken = 3,
        Difference = 4,
        Erase = 5,
        HardLight = 6,
        Invert = 7,
        Layer = 8,
        Lighten = 9,
        Multiply = 10,
        Overlay = 11,
        Screen = 12,
        Subtract = 13
    }

    /**
     * 骨骼或插槽变换类型
     * @private
     */
    internal enum BoneTransformDirty
    {
        /**
         * 没有改变
         * @version DragonBones 3.0
         * @language zh_CN
         */
        None = 0,
        /**
         * 自身变换改变
         * @version DragonBones 3.0
         * @language zh_CN
         */
        Self = 1,
        /**
         * 自身和相连变换改变
         * @version DragonBones 3.0
         * @language zh_CN
         */
        All = 2
    }

    /**
     * 边界框类型。
     * @version DragonBones 5.0
     * @language zh_CN
     */
    public enum BoundingBoxType
    {
        /// <summary>
        /// default(BoundingBoxType) is Rectangle (0), not None.
        /// </summary>
        None = -1,
        Rectangle = 0,
        Ellipse = 1,
        Polygon = 2
    }

    /**
     * 显示对象类型。
     * @see dragonBones.SlotData#displayList
     * @version DragonBones 3.0
     * @language zh_CN
     */
    public enum DisplayType
    {
        /// <summary>
        /// default(DisplayType) is Image (0), not None.
        /// </summary>
        None = -1,
        /**
         * 图片类型。
         * @version DragonBones 3.0
         * @language zh_CN
         */
        Image = 0,
        /**
         * 骨架类型。
         * @version DragonBones 3.0
         * @language zh_CN
         */
        Armature = 1,
        /**
         * 网格类型。
         * @version DragonBones 3.0
         * @language zh_CN
         */
        Mesh = 2,
        /**
         * 边界框类型。
         * @version DragonBones 5.0
         * @language zh_CN
         */
        BoundingBox = 3
        
    }

    /**
     * 动画事件类型。
     * @version DragonBones 4.5
     * @language zh_CN
     */
    public enum EventType
    {
        /// <summary>
        /// Named values start at 10, so default(EventType), which is 0, matches no member.
        /// </summary>
        None = -1,
        /** 
         * 帧事件。
         * @language zh_CN
         */
        Frame = 10,
        /** 
         * 声音事件。
         * @version DragonBones 4.5
         * @language zh_CN
         */
        Sound = 11
    }

    //事件接口.

    /** 
	 * 事件侦听函数。
	 * @version DragonBones 4.5
	 * @language zh_CN
	 */
    public delegate  void ListenerDelegate<T>(string type, T eventObject);

    /** 
     * 事件派发接口。
     * @version DragonBones 4.5
     * @language zh_CN
     */
    public interface IEventDispatcher<T>
	{
        //判断是否存在事件监听器
        bool HasEventListener(string type);
        //添加监听器
        void AddEventListener(string type, ListenerDelegate<T> listener);
        //移除事件监听器
        void RemoveEventListener(string type, ListenerDelegate<T> listener);
        //派发事件
        void DispatchEvent(string type, T eventObject);
    }

    /**
     * 骨架代理接口。
     * 一般来说 骨架 Armature 不应该被外部持有，Armature 代理的存在使得在不需要持有 Armature 的情况下，骨架 Armature 依然可以被释放。
     * @version DragonBones 5.0
     * @language zh_CN
     */
    public interface IArmatureProxy : IEventDispatcher<EventObject>
    {
        /**
         * @private
         */
        void _onClear();

        /**
         * 是否已彻底释放骨架和骨架代理。
         * @version DragonBones 5.1
         * @language zh_CN
         */
        void Dispose(bool disposeProxy);

        /**
         * 代理的骨架。
         * @version DragonBones 4.5
         * @language zh_CN
         */
        Armature armature { get; }

        /**
         * 代理的骨架的动画控制器。
         * @version DragonBones 4.5
         * @language zh_CN
         */
        Animation animation { get; }
    }

    /**
     * 区域编码。
     * @private
     */
    internal enum OutCode
    {
        /// <summary>
        /// These are single-bit region codes as in Cohen–Sutherland clipping. Codes combine with
        /// bitwise OR, so Left | Top = 5 means left of and above the area. InSide (0) means no bit
        /// is set.
        /// </summary>
        InSide = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8
    }

    /**
     * 骨骼排序方式。
     * @version DragonBones 5.0
     * @language zh_CN
     */
    public enum SortingMode
    {
        /** 
         * 根据 z 轴数值进行插槽混合排序。
         * @version DragonBones 5.0
         * @language zh_CN
         */
        SortByZ = 0,
        /** 
         * 根据插槽的绘制顺序进行插槽排序。
         * @version DragonBones 5.0
         * @language zh_CN
         */
        SortByOrder = 1
    }
}
