using System.Collections.Generic;

namespace AlvaLix
{
    //一个轴：动作点、特效点、回零与当前位置（CurrentLocation为板子回传的脉冲数）
    public class Cls_Servo
    {
        public string AxisIndex { get; set; }
        public string Model { get; set; }
        public string MadelName { get; set; }
        public List<Cls_ScaleItem> ScaleItemList { get; set; }
        public List<Cls_Effects> EffectList { get; set; }
        public bool GoZeroOver { get; set; }
        public int CurrentLocation { get; set; }
    }

    //动作点：JSON里的Time/Value，编码时填入Position/Speed/State/IO/Index/Effect
    public class Cls_ScaleItem
    {
        public int Time { get; set; }
        public double Value { get; set; }
        public string Position { get; set; }
        public string Speed { get; set; }
        public string State { get; set; }
        public string IO { get; set; }
        public string Index { get; set; }
        public string Effect { get; set; }
        public bool IsDo4 { get; set; }
    }

    //特效点：JSON里的Time/Index/Value
    public class Cls_Effects
    {
        public int Time { get; set; }
        public string Index { get; set; }
        public bool Value { get; set; }
    }

    //发送给板子的命令字节
    public class Cls_ExecutiveCommunication
    {
        public List<byte> PCSendCommand { get; set; }
    }

    public class Cls_SetList
    {
    }

    public class cls_ServoList
    {
        public string ListName { get; set; }
    }

    //板子回传的DI状态，DIbuffer为'0'/'1'，DIbuffer[i]为第i路
    public class Cls_ServoDIInfo
    {
        public string DIindex { get; set; }
        public char[] DIbuffer { get; set; }
        public string Modelname { get; set; }
    }
}
