/*
 * Declares the controller contract that the helper classes program against, together with the
 * event delegates and the status objects passed through them. Most operations come in two forms,
 * one addressed to a named model and one without a model name. ActionFileItemHelper,
 * RotationHelper and ServoHelper call only members of this interface, so every effect of those
 * helpers depends on the implementation supplied.
 */
using System;
using System.Collections.Generic;

namespace ServoAdpater
{
    public delegate void ServoEventHandle(ServoInfo s);
    public delegate void ModelventHandle(ModelInfo s);
    /// <summary>
    /// Receives an axis number; ServoHelper.WaitOrigin matches it against the axes it is waiting
    /// for.
    /// </summary>
    public delegate void OringinedEventHandle(int ax);

    public class ServoInfo
    {
        public string ModelName { get; set; }
        public int Number { get; set; }
        public byte DOState { get; set; }
        public bool[] DOStates { get; set; }
        public bool IsErro { get; set; }
        public string ErroInfo { get; set; }
    }
    public class ModelInfo
    {
        public string Name { get; set; }
        public string Ip { get; set; }
        public bool IsOnline { get; set; }
        public List<ServoInfo> Servos { get; set; }
    }
    public interface IServoController
    {
		void SetPWMOut(int doNum, int fr, double ratio);

		void ActionEffect(params bool[] effects);

		event ServoEventHandle DIChanged;
        event ModelventHandle ModelStateChanged;
        event ServoEventHandle Alarm;

        
        bool ChangeModelName(string ip, string name);

		void AllGoOrigin();
		void WriteServoArg(string file);
		void WriteServoArg(string file, string model);
		void WriteServoArg(string file, string model, int servo);

		void ResetAllAlarm();
        void ResetAlarm(string modelname, int servo);
        void ResetAlarm(string modelname);

		void StartActionWith(string gameCode);

		void SetActionPlayLoop(bool loop);
		/// <summary>
		/// DownLoadStopAction sends its generated file through this overload; PlayStopAction then
		/// refers to it by the same name in CheckFile, GetFileTime and StartAction.
		/// </summary>
		void SendFileToAllModel(string gameCode, ActionFileItem fileObject);
		void SendFileStrToAllModel(string gameCode, string jsonString);
		double GetPosition(int ax);
        double GetPosition(int servo, string modelname);

		void StopIOTModelAction(string modelName);

		void Start(int route = 0);
		void EmergencyStop(bool stop);
		/// <summary>
		/// ServoHelper.WaitOrigin subscribes to Origined before calling this and waits for one
		/// event per requested axis.
		/// </summary>
		void GoOrigin(double speed, params int[] servo);

		void ActionAx(int ax, double value, double speed);

		//事件
		event OringinedEventHandle Origined;

		void DeletedActionForAllIOT(string gameId);
		void GoOrigin(string modelName, double speed, params int[] servo);
		void ActionEffect(string modelName, params bool[] effects);
		void SynTime(TimeSpan now, string modelName);
		void StartAction(string gameCode, string modelName);
		TimeSpan GetFileTime(string gameID, string modelName);

        /// <summary>
        /// The timed WaitOrigin overloads poll this every 100 ms for each listed axis.
        /// </summary>
        bool CheckOriginOver(string modelName, int axNum);


        void GoOrigin_Rotation(bool direction, double speed, int servo, string modelName);
        void GoAxis_Rotation(bool direction, double value, double speed, int servo, string modelName);
        void GoAxisAbs_Rotation(bool direction, double value, double speed, int servo, string modelName);
        double GetAxisPosition_Rotation(int servo, string modelName);
        double GetAxisPositionAbs_Rotation(int servo, string modelName);
        void EmergencyStop(bool stop, string model);
        /// <summary>
        /// RotationHelper passes an accumulated absolute target in len, not a step.
        /// </summary>
        void MoveBaseMent(string model, int servoNum, int len, int speed);
		void MoveBaseMent(int servoNum, int len, int speed);

		//兼容旧版的接口
		void SendFileToAllModel(string gameCode, string filePath);
        void StartAction(string gameCode);
        TimeSpan GetFileTime(string gameID);
        void StopAllActionFile();
        void ActionAx(int ax, double value);
        void SynTime(TimeSpan now);
        bool CheckFile(string gameID);
		void ActionAx(string modelname, int ax, double value);

		/// <summary>
		/// With error set to true, any call through this member fails to compile, yet implementers
		/// must still provide it.
		/// </summary>
		[Obsolete("无用", true)]
		void SetAxNumInOneModel(int v);
	}
}
