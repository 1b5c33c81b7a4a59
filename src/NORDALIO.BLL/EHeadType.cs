namespace NormalModels
{
    /// <summary>
    /// 眼镜类型
    /// </summary>
    public enum EHeadType
    {
        /// <summary>
        /// None is the first member, so it has value 0 and is what an unset EHeadType field or
        /// array element holds.
        /// </summary>
        None,
        /// <summary>
        /// Vive_D2 3G镜像
        /// </summary>
        D2_3G,
        /// <summary>
        /// CV1眼镜 Oculus镜像
        /// </summary>
        CV1_Oc,
        /// <summary>
        /// HTC 镜像
        /// </summary>
        HTC,
        /// <summary>
        /// Bigfoot滑板眼镜
        /// </summary>
        Bigfriend,
        /// <summary>
        /// smallPai滑板眼镜
        /// </summary>
        smallPai,
        /// <summary>
        /// Pico
        /// </summary>
        Pico,
        /// <summary>
        /// 眼镜直连3G
        /// </summary>
        Directconnection_3G,

        /// <summary>
        /// 主动式投影电脑2D
        /// </summary>
        Activeprojection2D,
    }
}
