/*
 * Turns motion-point JSON, or point lists supplied by a caller, into per-axis servo point lists,
 * and three of the public methods go on to write them as a binary action file. The JSON holds an
 * "Actions" object whose integer keys are axes and whose values are point lists, plus an optional
 * "Effects" object keyed the same way. Each point's Value becomes a pulse Position scaled by
 * NumBer, is clamped and stamped with its axis, and is followed by filler points every 25 time
 * units. The writers merge all axes, sort by Time then Index, let SetEffctList stamp effect codes,
 * build 26 bytes per point and pass them to ByteToFile.
 */
namespace AlvaLix
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// 读取Json文件中运动点
    /// </summary>
    public class Cls_ReadFilejson
    {
        /// <summary>
        /// 获取或设置 伺服一转 脉冲数
        /// </summary>
        public int NumBer { get => _NumBer; set => _NumBer = value; }

        public double Threshold { get => _threshold; set => _threshold = value; }

        /// <summary>
        /// 存储
        /// </summary>
        /// <param name="TempFile"></param>
        /// <returns></returns>
        public List<Cls_Servo> Readjson(string TempFile)
        {
            // Works on the shared servoList field, so the list returned by an earlier call is
            // emptied here and refilled. A caller that keeps the result sees it change on the next
            // call.
            servoList.Clear();
            // File.OpenText reads the path as UTF-8 text. A missing file throws
            // FileNotFoundException, which this method does not catch.
            using (StreamReader sr = File.OpenText(TempFile))
            {
                using (JsonTextReader reader = new JsonTextReader(sr))
                {
                    // The cast requires the JSON root to be an object. An array or scalar root
                    // throws InvalidCastException.
                    var o = (JObject)JToken.ReadFrom(reader);
                    // A missing "Actions" property gives null here and the ToString call throws,
                    // so every input file must carry it.
                    var a = o["Actions"].ToString();           /*里面是点集*/
                    // Keys must parse as integers. The sorted dictionary enumerates them in
                    // ascending numeric order, so axis 2 comes before axis 10 whatever their order
                    // in the file.
                    SortedDictionary<int, List<Cls_ScaleItem>> dics = JsonConvert.DeserializeObject<SortedDictionary<int, List<Cls_ScaleItem>>>(a);
                    // After the Clear above the list is empty, so one servo is created per Actions
                    // key, in ascending key order.
                    if (servoList.Count == 0)
                    {
                        foreach (var item in dics.Keys)
                        {
                            Cls_Servo servo = new Cls_Servo();
                            servo.AxisIndex = item.ToString();
                            servoList.Add(servo);
                        }
                    }
                    // Values of a SortedDictionary come out in the same ascending key order as
                    // Keys, so the i-th point list lands on the servo created for the i-th key.
                    int i = 0;
                    foreach (var item in dics.Values)
                    {
                        servoList[i].ScaleItemList = item;
                        i++;
                    }
                    //处理特效点
                    if (o.Property("Effects") != null)
                    {
                        // Effects is optional. Its groups go to servos by position in ascending
                        // key order, not by matching key. With Actions keys 1 and 2 and Effects
                        // keys 2 and 3, the group for key 2 goes to axis 1.
                        var b = o["Effects"].ToString();           /*里面是特效点集*/
                        SortedDictionary<int, List<Cls_Effects>> eff = JsonConvert.DeserializeObject<SortedDictionary<int, List<Cls_Effects>>>(b);
                        // This branch only creates servos when Actions had no keys at all;
                        // otherwise the servos built from Actions are reused.
                        if (servoList.Count == 0)
                        {
                            foreach (var item in eff.Keys)
                            {
                                Cls_Servo servo = new Cls_Servo();
                                servo.AxisIndex = item.ToString();
                                servoList.Add(servo);
                            }
                        }
                        int j = 0;
                        foreach (var item in eff.Values)
                        {
                            // The bound check skips any effect group beyond the number of servos,
                            // because j only advances inside it.
                            if (j < servoList.Count)
                            {
                                servoList[j].EffectList = item;
                                j++;
                            }

                        }
                    }
                    //相邻两行的区别点位相同则直接复制，不同则平均补齐
                    foreach (var servo in servoList)
                    {
                        // Filler points go into a separate list and are appended only after the
                        // loop. This keeps j and j - 1 pointing at the original points while the
                        // loop runs, so each gap is measured between original neighbours.
                        List<Cls_ScaleItem> newScaleItemList = new List<Cls_ScaleItem>();

                        // Points are handled in list order. A point whose Time is earlier than the
                        // one before gives a negative step count, so no fillers are made for that
                        // gap.
                        for (int j = 0; j < servo.ScaleItemList.Count; j++)
                        {

                            //修改值为数字
                            if (servo.ScaleItemList[j].Value == -100 || servo.ScaleItemList[j].Value < -90)
                            {
                                // Value maps linearly to pulses: Position = round((Value + offset)
                                // / 100 * NumBer / 2). With NumBer 28000, Value -100 uses offset
                                // 105 and gives round(0.05 * 14000) = 700. Value 0 uses offset 98
                                // and gives 13720, and Value 100 gives round(1.98 * 14000) =
                                // 27720. Math.Round rounds exact halves to the even neighbour.
                                servo.ScaleItemList[j].Position = Math.Round((servo.ScaleItemList[j].Value + 105) / 100 * NumBer / 2).ToString();
                            }
                            else if (servo.ScaleItemList[j].Value == 100 || servo.ScaleItemList[j].Value >= 95)
                                servo.ScaleItemList[j].Position = Math.Round((servo.ScaleItemList[j].Value + 98) / 100 * NumBer / 2).ToString();
                            else if (servo.ScaleItemList[j].Value >= -90 || servo.ScaleItemList[j].Value < 95)
                            {
                                // Values from -90 up to below 95 use the same offset 98 as the
                                // upper branch. For example, Value 50 gives round(1.48 * 14000) =
                                // 20720.
                                servo.ScaleItemList[j].Position = Math.Round((servo.ScaleItemList[j].Value + 98) / 100 * NumBer / 2).ToString();
                            }

                            // Clamps the pulse position into the range 30 to NumBer. Anything at
                            // or below 30 becomes 30, and the next check lowers anything at or
                            // above NumBer to NumBer, so 27720 passes unchanged with NumBer 28000.
                            if (!(Convert.ToInt32(servo.ScaleItemList[j].Position) > 30))
                            {
                                servo.ScaleItemList[j].Position = "30";
                            }
                            if (!(Convert.ToInt32(servo.ScaleItemList[j].Position) < NumBer))
                            {
                                servo.ScaleItemList[j].Position = NumBer.ToString();
                            }
                            // Passing the axis through Convert.ToInt32 writes it in plain decimal
                            // form. Speed, State and IO are reset to "00", which the byte writers
                            // parse as decimal 0.
                            servo.ScaleItemList[j].Index = Convert.ToInt32(servo.AxisIndex).ToString();
                            servo.ScaleItemList[j].Speed = "00";
                            servo.ScaleItemList[j].State = "00";
                            servo.ScaleItemList[j].IO = "00";
                            // Each point from the second on is compared with the point just before
                            // it, to fill the gap between them.
                            if (j > 0)
                            {
                                // HelpT counts the 25-unit steps in the gap using integer
                                // division. Times 100 and 200 give 4; times 100 and 140 give 1.
                                int HelpT = (servo.ScaleItemList[j].Time - servo.ScaleItemList[j - 1].Time) / 25;
                                double HelpP = 0;
                                if (Convert.ToInt32(servo.ScaleItemList[j].Position) != Convert.ToInt32(servo.ScaleItemList[j - 1].Position))
                                {
                                    // IsRinght is a class field used here only as a per-gap flag.
                                    // False means the neighbours differ and the fillers ramp
                                    // between them; true means they match and the fillers repeat
                                    // the position.
                                    IsRinght = false;
                                    if (HelpT != 0)
                                    {
                                        // The difference and the step count are both int, so the
                                        // step is found by integer division before it is stored in
                                        // the double. Positions 1000 and 2000 over 3 steps give
                                        // 333, not 333.33. A zero step count leaves HelpP at 0,
                                        // and no fillers follow in that case.
                                        HelpP = (Convert.ToInt32(servo.ScaleItemList[j].Position) - Convert.ToInt32(servo.ScaleItemList[j - 1].Position)) / HelpT;
                                    }
                                }
                                else
                                {
                                    IsRinght = true;
                                    // With equal neighbours, HelpP carries the shared position
                                    // itself rather than a step.
                                    HelpP = Convert.ToInt32(servo.ScaleItemList[j].Position);
                                }
                                // Only gaps of two or more steps get fillers, HelpT - 1 of them,
                                // so the end point itself is never duplicated. Times 0 and 100
                                // with positions 1000 and 2000 give fillers at 25, 50 and 75 with
                                // positions 1250, 1500 and 1750.
                                if (HelpT > 1)
                                {
                                    for (int g = 0; g < HelpT - 1; g++)
                                    {
                                        Cls_ScaleItem HelpScaleItem = new Cls_ScaleItem();
                                        // Fillers sit at exact 25-unit offsets from the earlier
                                        // point. A gap that is not a multiple of 25 therefore ends
                                        // with a longer last step: times 0 and 110 give steps of
                                        // 25, 25, 25 and 35.
                                        HelpScaleItem.Time = servo.ScaleItemList[j - 1].Time + 25 * (g + 1);
                                        if (!IsRinght)
                                        {
                                            // Each filler adds a rounded multiple of the step to
                                            // the earlier point's position, so rounding does not
                                            // build up from one filler to the next.
                                            HelpScaleItem.Position = ((Convert.ToInt32(servo.ScaleItemList[j - 1].Position) + Math.Round(HelpP * (g + 1))).ToString());
                                        }
                                        else
                                        {
                                            // Rounding the shared position returns it unchanged,
                                            // since it is already a whole number.
                                            HelpScaleItem.Position = Math.Round(HelpP).ToString();
                                        }
                                        HelpScaleItem.Speed = "00";
                                        // Fillers take AxisIndex as it stands, while original
                                        // points take the normalised form set above.
                                        HelpScaleItem.Index = servo.AxisIndex;
                                        HelpScaleItem.IO = "00";
                                        HelpScaleItem.State = "00";
                                        newScaleItemList.Add(HelpScaleItem);
                                    }
                                }
                            }
                        }
                        // Fillers are appended after all original points, so the resulting list is
                        // not in time order. The byte writers sort again after merging the axes,
                        // but Readjson returns the list as it is.
                        servo.ScaleItemList = servo.ScaleItemList.Concat(newScaleItemList).ToList();
                    }
                    // Returns the shared field itself.
                    return servoList;
                }
            }

        }

        /// <summary>
        ///存储
        /// </summary>
        /// <param name="TempFile"></param>
        /// <param name="Gamename"></param>
        public void ReadjsonFile(string TempFile, string Gamename)
        {
            // Repeats the parsing and interpolation of Readjson on a local list that hides the
            // servoList field, so the field and any earlier Readjson result are left alone. The
            // points are then written as the binary file named by Gamename.
            List<Cls_Servo> servoList = new List<Cls_Servo>();

            using (StreamReader sr = File.OpenText(TempFile))
            {
                using (JsonTextReader reader = new JsonTextReader(sr))
                {
                    var o = (JObject)JToken.ReadFrom(reader);
                    var a = o["Actions"].ToString();           /*里面是点集*/
                    // Same Actions layout as in Readjson. The servos built here are used only
                    // inside this method.
                    SortedDictionary<int, List<Cls_ScaleItem>> dics = JsonConvert.DeserializeObject<SortedDictionary<int, List<Cls_ScaleItem>>>(a);
                    if (servoList.Count == 0)
                    {
                        foreach (var item in dics.Keys)
                        {
                            Cls_Servo servo = new Cls_Servo();
                            servo.AxisIndex = item.ToString();
                            servoList.Add(servo);
                        }
                    }
                    int i = 0;
                    foreach (var item in dics.Values)
                    {
                        servoList[i].ScaleItemList = item;
                        i++;
                    }
                    //处理特效点
                    if (o.Property("Effects") != null)
                    {
                        var b = o["Effects"].ToString();           /*里面是特效点集*/
                        // As in Readjson, effect groups are matched to servos by position in key
                        // order, and groups beyond the servo count are skipped.
                        SortedDictionary<int, List<Cls_Effects>> eff = JsonConvert.DeserializeObject<SortedDictionary<int, List<Cls_Effects>>>(b);
                        if (servoList.Count == 0)
                        {
                            foreach (var item in eff.Keys)
                            {
                                Cls_Servo servo = new Cls_Servo();
                                servo.AxisIndex = item.ToString();
                                servoList.Add(servo);
                            }
                        }
                        int j = 0;
                        foreach (var item in eff.Values)
                        {
                            if (j < servoList.Count)
                            {
                                servoList[j].EffectList = item;
                                j++;
                            }
                        }
                    }
                    //相邻两行的区别点位相同则直接复制，不同则平均补齐
                    foreach (var servo in servoList)
                    {
                        List<Cls_ScaleItem> newScaleItemList = new List<Cls_ScaleItem>();

                        for (int j = 0; j < servo.ScaleItemList.Count; j++)
                        {

                            //修改值为数字
                            if (servo.ScaleItemList[j].Value == -100 || servo.ScaleItemList[j].Value < -90)
                            {
                                // Another trace with NumBer 28000: Value -95 gives round((-95 +
                                // 105) / 100 * 14000) = 1400.
                                servo.ScaleItemList[j].Position = Math.Round((servo.ScaleItemList[j].Value + 105) / 100 * NumBer / 2).ToString();
                            }
                            else if (servo.ScaleItemList[j].Value == 100 || servo.ScaleItemList[j].Value >= 95)
                                servo.ScaleItemList[j].Position = Math.Round((servo.ScaleItemList[j].Value + 98) / 100 * NumBer / 2).ToString();
                            else if (servo.ScaleItemList[j].Value >= -90 || servo.ScaleItemList[j].Value < 95)
                            {
                                servo.ScaleItemList[j].Position = Math.Round((servo.ScaleItemList[j].Value + 98) / 100 * NumBer / 2).ToString();
                            }

                            // Clamp example: with NumBer set to 20000, Value 100 gives round(1.98
                            // * 10000) = 19800, which stays below 20000 and is kept.
                            if (!(Convert.ToInt32(servo.ScaleItemList[j].Position) > 30))
                            {
                                servo.ScaleItemList[j].Position = "30";
                            }
                            if (!(Convert.ToInt32(servo.ScaleItemList[j].Position) < NumBer))
                            {
                                servo.ScaleItemList[j].Position = NumBer.ToString();
                            }
                            servo.ScaleItemList[j].Index = Convert.ToInt32(servo.AxisIndex).ToString();
                            servo.ScaleItemList[j].Speed = "00";
                            servo.ScaleItemList[j].State = "00";
                            servo.ScaleItemList[j].IO = "00";
                            if (j > 0)
                            {
                                // Gap example: times 0 and 60 give HelpT 2, so a single filler
                                // goes in at time 25, and the original point at 60 follows after a
                                // 35-unit step.
                                int HelpT = (servo.ScaleItemList[j].Time - servo.ScaleItemList[j - 1].Time) / 25;
                                double HelpP = 0;
                                if (Convert.ToInt32(servo.ScaleItemList[j].Position) != Convert.ToInt32(servo.ScaleItemList[j - 1].Position))
                                {
                                    IsRinght = false;
                                    if (HelpT != 0)
                                    {
                                        // Positions 500 and 400 over 4 steps give a step of -25,
                                        // so the three fillers descend 475, 450, 425.
                                        HelpP = (Convert.ToInt32(servo.ScaleItemList[j].Position) - Convert.ToInt32(servo.ScaleItemList[j - 1].Position)) / HelpT;
                                    }
                                }
                                else
                                {
                                    IsRinght = true;
                                    HelpP = Convert.ToInt32(servo.ScaleItemList[j].Position);
                                }
                                if (HelpT > 1)
                                {
                                    for (int g = 0; g < HelpT - 1; g++)
                                    {
                                        Cls_ScaleItem HelpScaleItem = new Cls_ScaleItem();
                                        HelpScaleItem.Time = servo.ScaleItemList[j - 1].Time + 25 * (g + 1);
                                        if (!IsRinght)
                                        {
                                            HelpScaleItem.Position = ((Convert.ToInt32(servo.ScaleItemList[j - 1].Position) + Math.Round(HelpP * (g + 1))).ToString());
                                        }
                                        else
                                        {
                                            // With equal neighbours, every filler repeats the
                                            // shared position, for example 13720 at each 25-unit
                                            // slot.
                                            HelpScaleItem.Position = Math.Round(HelpP).ToString();
                                        }
                                        HelpScaleItem.Speed = "00";
                                        HelpScaleItem.Index = servo.AxisIndex;
                                        HelpScaleItem.IO = "00";
                                        HelpScaleItem.State = "00";
                                        newScaleItemList.Add(HelpScaleItem);
                                    }
                                }
                            }
                        }
                        servo.ScaleItemList = servo.ScaleItemList.Concat(newScaleItemList).ToList();
                    }
                }
            }

            #region 字节转换
            // The byte list is handed to this object's PCSendCommand, and the array written to
            // disk is read back from that property.
            Cls_ExecutiveCommunication cls_ExecutiveCommunication = new Cls_ExecutiveCommunication();
            List<byte> bytes = new List<byte>();

            //10个轴部分时间可能出现一样，因此需要组合在一起之后再排序
            List<Cls_ScaleItem> newItemlist = new List<Cls_ScaleItem>();
            // All axes' points, fillers included, are merged into one list before sorting, because
            // several axes can share a Time.
            foreach (var item in servoList)
            {
                newItemlist = newItemlist.Concat(item.ScaleItemList).ToList();
            }
            // Sorting by Time then Index puts each time slot's points together. Index is compared
            // as a string, so with ten or more axes "10" sorts before "2". OrderBy is stable, so
            // points with equal Time and Index keep their merged order.
            newItemlist = newItemlist.OrderBy(x => x.Time).ThenBy(x => x.Index).ToList();

            //处理特效列表             
            if (servoList[0].EffectList != null)
            {
                if (servoList[0].EffectList.Count != 0)
                {
                    foreach (var item in servoList)
                    {
                        // SetEffctList writes Effect and IsDo4 onto the merged items in place. It
                        // must therefore run after the merge and sort and before the byte loop
                        // reads those fields.
                        SetEffctList(item.EffectList, newItemlist, item.AxisIndex);
                    }
                }
            }
            // Each point becomes two 13-byte records, 26 bytes in all. The layout of the first
            // record depends on the effect branch chosen above; the second record is the same in
            // every branch.
            for (int i = 0; i < newItemlist.Count; i++)
            {
                if (servoList[0].EffectList != null)
                {
                    if (servoList[0].EffectList.Count != 0)
                    {
                        // Time is written big-endian by formatting it as eight hex digits and
                        // parsing each pair. Time 100 gives "00000064" and bytes 00 00 00 64.
                        var time = newItemlist[i].Time.ToString("X8").ToUpper();
                        bytes.Add((byte)Convert.ToInt16(time.Substring(0, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(2, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(4, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(6, 2), 16));
                        // Convert.ToInt16 without a base parses decimal, so axis "3" becomes byte
                        // 3, and the cast keeps only the low 8 bits. The constant "03" likewise
                        // parses to 3.
                        bytes.Add((byte)Convert.ToInt16(newItemlist[i].Index));
                        bytes.Add((byte)Convert.ToInt16("03"));
                        bytes.Add((byte)1);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        // A point without its own effect code takes the code of the point before
                        // it in merged order. The copy is stored back, so a code carries forward
                        // across the following points until another stamped point replaces it.
                        if (newItemlist[i].Effect == null)
                        {
                            newItemlist[i].Effect = newItemlist[i - 1].Effect;
                            bytes.Add((byte)Convert.ToInt16(newItemlist[i].Effect));
                        }
                        else
                        {
                            // A code built from eight bits, as SetEffctList pads it, fits in this
                            // byte.
                            bytes.Add((byte)Convert.ToInt16(newItemlist[i].Effect));
                        }
                        // Both first-record layouts are 13 bytes: 4 for time, 1 for axis, the
                        // constants 3 and 1, four zeros, then either the effect code and 0 or two
                        // more zeros.
                        bytes.Add((byte)0);
                    }
                    else
                    {
                        // Taken when the first axis has a non-null but empty EffectList. The
                        // record keeps the same size, with zeros where the effect code would go.
                        var time = newItemlist[i].Time.ToString("X8").ToUpper();
                        bytes.Add((byte)Convert.ToInt16(time.Substring(0, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(2, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(4, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(6, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(newItemlist[i].Index));
                        bytes.Add((byte)Convert.ToInt16("03"));
                        bytes.Add((byte)1);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                    }
                }
                else
                {
                    // Taken when the first axis has no EffectList at all. The layout matches the
                    // empty-list case.
                    var time = newItemlist[i].Time.ToString("X8").ToUpper();
                    bytes.Add((byte)Convert.ToInt16(time.Substring(0, 2), 16));
                    bytes.Add((byte)Convert.ToInt16(time.Substring(2, 2), 16));
                    bytes.Add((byte)Convert.ToInt16(time.Substring(4, 2), 16));
                    bytes.Add((byte)Convert.ToInt16(time.Substring(6, 2), 16));
                    bytes.Add((byte)Convert.ToInt16(newItemlist[i].Index));
                    bytes.Add((byte)Convert.ToInt16("03"));
                    bytes.Add((byte)1);
                    bytes.Add((byte)0);
                    bytes.Add((byte)0);
                    bytes.Add((byte)0);
                    bytes.Add((byte)0);
                    bytes.Add((byte)0);
                    bytes.Add((byte)0);
                }
                // The second record repeats time and axis, then carries the position, the speed
                // and two status bytes.
                var time1 = newItemlist[i].Time.ToString("X8").ToUpper();
                bytes.Add((byte)Convert.ToInt16(time1.Substring(0, 2), 16));
                bytes.Add((byte)Convert.ToInt16(time1.Substring(2, 2), 16));
                bytes.Add((byte)Convert.ToInt16(time1.Substring(4, 2), 16));
                bytes.Add((byte)Convert.ToInt16(time1.Substring(6, 2), 16));
                bytes.Add((byte)Convert.ToInt16(newItemlist[i].Index));

                // Position is written big-endian in four bytes. 13720 is "00003598", giving 00 00
                // 35 98. A negative value would format as its two's-complement digits.
                var position = Convert.ToInt32(newItemlist[i].Position).ToString("X8").ToUpper();
                bytes.Add((byte)Convert.ToInt16(position.Substring(0, 2), 16));
                bytes.Add((byte)Convert.ToInt16(position.Substring(2, 2), 16));
                bytes.Add((byte)Convert.ToInt16(position.Substring(4, 2), 16));
                bytes.Add((byte)Convert.ToInt16(position.Substring(6, 2), 16));
                // Speed takes two big-endian bytes. The "00" set during interpolation gives 00 00.
                var speed = Convert.ToInt32(newItemlist[i].Speed).ToString("X4").ToUpper();
                bytes.Add((byte)Convert.ToInt16(speed.Substring(0, 2), 16));
                bytes.Add((byte)Convert.ToInt16(speed.Substring(2, 2), 16));
                // When SetEffctList has flagged the point, decimal 50 is written for both status
                // bytes instead of State and IO.
                if (!newItemlist[i].IsDo4)
                {
                    bytes.Add((byte)Convert.ToInt16(newItemlist[i].State));
                    bytes.Add((byte)Convert.ToInt16(newItemlist[i].IO));
                }
                else
                {
                    bytes.Add((byte)Convert.ToInt16("50"));
                    bytes.Add((byte)Convert.ToInt16("50"));
                }
            }
            cls_ExecutiveCommunication.PCSendCommand = bytes;//拼接内容
            byte[] FileContent = cls_ExecutiveCommunication.PCSendCommand.ToArray();/*文件内容赋值*/

            // The file lands in the application base directory as Gamename plus ".bin", replacing
            // any file of that name. The bool returned by ByteToFile is not inspected here.
            ByteToFile(FileContent, AppDomain.CurrentDomain.BaseDirectory + Gamename + ".bin");//保存动作库

            #endregion

        }

        /// <summary>
        /// 获取特效作用在哪一轴上,存储到改点的scaleItem
        /// </summary>
        /// <returns></returns>
        private void SetEffctList(List<Cls_Effects> EffectList, List<Cls_ScaleItem> NewItemList, string index)
        {
            // For each distinct effect time of one axis, builds an 8-bit code from the effect
            // entries at that time. The code is stamped on that axis's merged points that have the
            // same Time.
            List<int> times = new List<int>();
            string value = "";
            bool flag = false;
            if (EffectList.Count != 0)
            {
                // Sorting produces a new list, so the caller's EffectList keeps its order. times
                // then holds each effect time once, in ascending order.
                EffectList = EffectList.OrderBy(x => x.Time).ToList();//排序
                times = EffectList.Select(p => p.Time).ToList();//遍历出所有的毫秒位置
                times = times.Distinct().ToList();
                // Each pass handles one time. value is built from scratch and reset at the end of
                // the pass.
                for (int i = 0; i < times.Count; i++)
                {
                    // isone makes the zero padding happen only for the first qualifying entry at
                    // this time.
                    bool isone = false;
                    for (int j = 0; j < EffectList.Count; j++)
                    {
                        // Entries with Index 8 or above are ignored. Index must parse as an
                        // integer, or Convert.ToInt32 throws.
                        if (Convert.ToInt32(EffectList[j].Index) < 8)
                        {
                            if (EffectList[j].Time == times[i])
                            {
                                if (!isone)
                                {
                                    // Padding needs a non-negative Index, a nonzero Time and a
                                    // true Value. At time 0, a true entry with Index 2 therefore
                                    // gives just "1", code 1.
                                    if (Convert.ToInt32(EffectList[j].Index) >= 0 && EffectList[j].Time != 0)
                                    {
                                        if (EffectList[j].Value)
                                        {
                                            isone = true;
                                            // Index zeros are written first, so the 1 prepended
                                            // below lands at bit position Index. A single true
                                            // entry with Index 2 builds "00", then "100".
                                            for (int k = 0; k < Convert.ToInt32(EffectList[j].Index); k++)
                                            {
                                                value = value + "0";
                                            }
                                        }

                                    }

                                }
                                // A false entry appends a 0, moving the existing bits up one
                                // place. A true entry prepends a 1 on the left.
                                if (!EffectList[j].Value)
                                    value = value + "0";
                                else
                                    value = "1" + value;
                            }
                        }
                    }
                    // Left-pads to eight characters, so "100" becomes "00000100", and a time with
                    // no usable entries gives "00000000". Strings of eight or more characters are
                    // left as they are.
                    var x = value.Length;
                    if (x < 8)
                    {
                        for (int z = 0; z < 8 - x; z++)
                        {
                            value = "0" + value;//补齐八位
                        }
                    }
                    // Character 4 of the eight-character string is bit 3, weight 8. When it is
                    // set, the stamped points get IsDo4, which makes the byte writers put 50 in
                    // both status bytes. Index 3 alone gives "00001000", so the flag is set and
                    // the code is 8.
                    if (value.Substring(4, 1) == "1")
                        flag = true;//加热抽气
                    else
                        flag = false;
                    var str = value.ToCharArray();//抽气加热单独处理
                    value = new string(str);
                    // Parses the bit string in base 2 and stores it as a decimal string, which the
                    // byte writers parse back with Convert.ToInt16. "00000100" becomes "4".
                    value = Convert.ToInt32(value, 2).ToString();
                    for (int Y = 0; Y < NewItemList.Count; Y++)
                    {
                        // Only points whose Time equals the effect time exactly, and whose Index
                        // equals this axis's AxisIndex text, get the code. An effect time with no
                        // matching point stamps nothing.
                        if (NewItemList[Y].Time == times[i] && NewItemList[Y].Index == index)
                        {
                            NewItemList[Y].Effect = value;
                            NewItemList[Y].IsDo4 = flag;
                        }
                    }
                    value = "";
                }
            }
        }
        /// <summary>
        /// 根据动作文件数据，生成最终动作比文件bin，存储数据（文件字符串数据）
        /// </summary>
        /// <param name="Gamename"></param>
        /// <param name="TempFile">动作文件数据（Json内容），注意不是文件路径名</param>
        public void ReadjsonStr(string Gamename, string TempFile)
        {
            // Same pipeline as ReadjsonFile, but TempFile is the JSON text itself, parsed in
            // memory. Gamename comes first in the parameter list here.
            List<Cls_Servo> servoList = new List<Cls_Servo>();

            // Untyped deserialization yields a JObject for an object root. An array root yields a
            // JArray and the cast throws.
            var o = (JObject)JsonConvert.DeserializeObject(TempFile);
            var a = o["Actions"].ToString();           /*里面是点集*/
            SortedDictionary<int, List<Cls_ScaleItem>> dics = JsonConvert.DeserializeObject<SortedDictionary<int, List<Cls_ScaleItem>>>(a);
            if (servoList.Count == 0)
            {
                foreach (var item in dics.Keys)
                {
                    Cls_Servo servo = new Cls_Servo();
                    servo.AxisIndex = item.ToString();
                    servoList.Add(servo);
                }
            }
            // axis walks the point lists in ascending key order, pairing each list with the servo
            // made for the same key.
            int axis = 0;
            foreach (var item in dics.Values)
            {
                servoList[axis].ScaleItemList = item;
                axis++;
            }
            //处理特效点
            if (o.Property("Effects") != null)
            {
                var b = o["Effects"].ToString();           /*里面是特效点集*/
                SortedDictionary<int, List<Cls_Effects>> eff = JsonConvert.DeserializeObject<SortedDictionary<int, List<Cls_Effects>>>(b);
                if (servoList.Count == 0)
                {
                    foreach (var item in eff.Keys)
                    {
                        Cls_Servo servo = new Cls_Servo();
                        servo.AxisIndex = item.ToString();
                        servoList.Add(servo);
                    }
                }
                int j = 0;
                foreach (var item in eff.Values)
                {
                    if (j < servoList.Count)
                    {
                        servoList[j].EffectList = item;
                        j++;
                    }
                }
            }
            //相邻两行的区别点位相同则直接复制，不同则平均补齐
            foreach (var servo in servoList)
            {
                List<Cls_ScaleItem> newScaleItemList = new List<Cls_ScaleItem>();

                for (int j = 0; j < servo.ScaleItemList.Count; j++)
                {

                    //修改值为数字
                    if (servo.ScaleItemList[j].Value == -100 || servo.ScaleItemList[j].Value < -90)
                    {
                        // Example with NumBer 28000: Value 95 takes the upper branch and gives
                        // round(1.93 * 14000) = 27020.
                        servo.ScaleItemList[j].Position = Math.Round((servo.ScaleItemList[j].Value + 105) / 100 * NumBer / 2).ToString();
                    }
                    else if (servo.ScaleItemList[j].Value == 100 || servo.ScaleItemList[j].Value >= 95)
                        servo.ScaleItemList[j].Position = Math.Round((servo.ScaleItemList[j].Value + 98) / 100 * NumBer / 2).ToString();
                    else if (servo.ScaleItemList[j].Value >= -90 || servo.ScaleItemList[j].Value < 95)
                    {
                        servo.ScaleItemList[j].Position = Math.Round((servo.ScaleItemList[j].Value + 98) / 100 * NumBer / 2).ToString();
                    }

                    // With a very small NumBer such as 40, Value 0 gives round(0.98 * 20) = 20,
                    // which this check raises to 30.
                    if (!(Convert.ToInt32(servo.ScaleItemList[j].Position) > 30))
                    {
                        servo.ScaleItemList[j].Position = "30";
                    }
                    if (!(Convert.ToInt32(servo.ScaleItemList[j].Position) < NumBer))
                    {
                        servo.ScaleItemList[j].Position = NumBer.ToString();
                    }
                    servo.ScaleItemList[j].Index = Convert.ToInt32(servo.AxisIndex).ToString();
                    servo.ScaleItemList[j].Speed = "00";
                    servo.ScaleItemList[j].State = "00";
                    servo.ScaleItemList[j].IO = "00";
                    if (j > 0)
                    {
                        // Times 1000 and 1030 give HelpT 1, so no filler is added and the two
                        // points stay 30 units apart.
                        int HelpT = (servo.ScaleItemList[j].Time - servo.ScaleItemList[j - 1].Time) / 25;
                        double HelpP = 0;
                        if (Convert.ToInt32(servo.ScaleItemList[j].Position) != Convert.ToInt32(servo.ScaleItemList[j - 1].Position))
                        {
                            IsRinght = false;
                            if (HelpT != 0)
                            {
                                HelpP = (Convert.ToInt32(servo.ScaleItemList[j].Position) - Convert.ToInt32(servo.ScaleItemList[j - 1].Position)) / HelpT;
                            }
                        }
                        else
                        {
                            IsRinght = true;
                            HelpP = Convert.ToInt32(servo.ScaleItemList[j].Position);
                        }
                        // Times 0 and 50 give HelpT 2 and one filler at 25. With positions 700 and
                        // 800 the step is 50, so the filler gets 750.
                        if (HelpT > 1)
                        {
                            for (int g = 0; g < HelpT - 1; g++)
                            {
                                Cls_ScaleItem HelpScaleItem = new Cls_ScaleItem();
                                HelpScaleItem.Time = servo.ScaleItemList[j - 1].Time + 25 * (g + 1);
                                if (!IsRinght)
                                {
                                    HelpScaleItem.Position = ((Convert.ToInt32(servo.ScaleItemList[j - 1].Position) + Math.Round(HelpP * (g + 1))).ToString());
                                }
                                else
                                {
                                    HelpScaleItem.Position = Math.Round(HelpP).ToString();
                                }
                                HelpScaleItem.Speed = "00";
                                HelpScaleItem.Index = servo.AxisIndex;
                                HelpScaleItem.IO = "00";
                                HelpScaleItem.State = "00";
                                newScaleItemList.Add(HelpScaleItem);
                            }
                        }
                    }
                }
                servo.ScaleItemList = servo.ScaleItemList.Concat(newScaleItemList).ToList();
            }


            #region 字节转换
            Cls_ExecutiveCommunication cls_ExecutiveCommunication = new Cls_ExecutiveCommunication();
            List<byte> bytes = new List<byte>();

            //10个轴部分时间可能出现一样，因此需要组合在一起之后再排序
            List<Cls_ScaleItem> newItemlist = new List<Cls_ScaleItem>();
            foreach (var item in servoList)
            {
                newItemlist = newItemlist.Concat(item.ScaleItemList).ToList();
            }
            // The merged order decides which previous point an effect-less point inherits its code
            // from in the byte loop below.
            newItemlist = newItemlist.OrderBy(x => x.Time).ThenBy(x => x.Index).ToList();

            //处理特效列表             
            if (servoList[0].EffectList != null)
            {
                if (servoList[0].EffectList.Count != 0)
                {
                    foreach (var item in servoList)
                    {
                        SetEffctList(item.EffectList, newItemlist, item.AxisIndex);
                    }
                }
            }
            for (int i = 0; i < newItemlist.Count; i++)
            {
                if (servoList[0].EffectList != null)
                {
                    if (servoList[0].EffectList.Count != 0)
                    {
                        // Time 1000 formats as "000003E8", giving bytes 00 00 03 E8.
                        var time = newItemlist[i].Time.ToString("X8").ToUpper();
                        bytes.Add((byte)Convert.ToInt16(time.Substring(0, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(2, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(4, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(6, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(newItemlist[i].Index));
                        bytes.Add((byte)Convert.ToInt16("03"));
                        bytes.Add((byte)1);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        // The inherited code comes from the previous point in the merged sort,
                        // which may belong to another axis at the same time or earlier.
                        if (newItemlist[i].Effect == null)
                        {
                            newItemlist[i].Effect = newItemlist[i - 1].Effect;
                            bytes.Add((byte)Convert.ToInt16(newItemlist[i].Effect));
                        }
                        else
                        {
                            bytes.Add((byte)Convert.ToInt16(newItemlist[i].Effect));
                        }
                        bytes.Add((byte)0);
                    }
                    else
                    {
                        var time = newItemlist[i].Time.ToString("X8").ToUpper();
                        bytes.Add((byte)Convert.ToInt16(time.Substring(0, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(2, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(4, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(6, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(newItemlist[i].Index));
                        bytes.Add((byte)Convert.ToInt16("03"));
                        bytes.Add((byte)1);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                    }
                }
                else
                {
                    var time = newItemlist[i].Time.ToString("X8").ToUpper();
                    bytes.Add((byte)Convert.ToInt16(time.Substring(0, 2), 16));
                    bytes.Add((byte)Convert.ToInt16(time.Substring(2, 2), 16));
                    bytes.Add((byte)Convert.ToInt16(time.Substring(4, 2), 16));
                    bytes.Add((byte)Convert.ToInt16(time.Substring(6, 2), 16));
                    bytes.Add((byte)Convert.ToInt16(newItemlist[i].Index));
                    bytes.Add((byte)Convert.ToInt16("03"));
                    bytes.Add((byte)1);
                    bytes.Add((byte)0);
                    bytes.Add((byte)0);
                    bytes.Add((byte)0);
                    bytes.Add((byte)0);
                    bytes.Add((byte)0);
                    bytes.Add((byte)0);
                }
                // Second-record example: Time 1000, axis 2, Position 700 and Speed 0 give 00 00 03
                // E8 02 00 00 02 BC 00 00, followed by the two status bytes.
                var time1 = newItemlist[i].Time.ToString("X8").ToUpper();
                bytes.Add((byte)Convert.ToInt16(time1.Substring(0, 2), 16));
                bytes.Add((byte)Convert.ToInt16(time1.Substring(2, 2), 16));
                bytes.Add((byte)Convert.ToInt16(time1.Substring(4, 2), 16));
                bytes.Add((byte)Convert.ToInt16(time1.Substring(6, 2), 16));
                bytes.Add((byte)Convert.ToInt16(newItemlist[i].Index));

                var position = Convert.ToInt32(newItemlist[i].Position).ToString("X8").ToUpper();
                bytes.Add((byte)Convert.ToInt16(position.Substring(0, 2), 16));
                bytes.Add((byte)Convert.ToInt16(position.Substring(2, 2), 16));
                bytes.Add((byte)Convert.ToInt16(position.Substring(4, 2), 16));
                bytes.Add((byte)Convert.ToInt16(position.Substring(6, 2), 16));
                var speed = Convert.ToInt32(newItemlist[i].Speed).ToString("X4").ToUpper();
                bytes.Add((byte)Convert.ToInt16(speed.Substring(0, 2), 16));
                bytes.Add((byte)Convert.ToInt16(speed.Substring(2, 2), 16));
                if (!newItemlist[i].IsDo4)
                {
                    bytes.Add((byte)Convert.ToInt16(newItemlist[i].State));
                    bytes.Add((byte)Convert.ToInt16(newItemlist[i].IO));
                }
                else
                {
                    bytes.Add((byte)Convert.ToInt16("50"));
                    bytes.Add((byte)Convert.ToInt16("50"));
                }
            }
            cls_ExecutiveCommunication.PCSendCommand = bytes;//拼接内容
            byte[] FileContent = cls_ExecutiveCommunication.PCSendCommand.ToArray();/*文件内容赋值*/

            ByteToFile(FileContent, AppDomain.CurrentDomain.BaseDirectory + Gamename + ".bin");//保存动作库

            #endregion
        }

        /// <summary>
        /// 根据前台点集导出bin文件，没有引入动作文件的项目（文件local）
        /// </summary>
        /// <param name="TservoList"></param>
        /// <param name="Gamename"></param>
        public void ReadjsonScaleItem(List<Cls_Servo> TservoList, string Gamename)
        {
            // Takes point lists already built by the caller instead of JSON. Each servo needs a
            // non-null ScaleItemList and an AxisIndex that parses as an integer. The caller's
            // points are changed in place, and each ScaleItemList is replaced by a longer list
            // that includes the fillers.
            foreach (var servo in TservoList)
            {
                List<Cls_ScaleItem> newScaleItemList = new List<Cls_ScaleItem>();
                for (int j = 0; j < servo.ScaleItemList.Count; j++)
                {

                    //修改值为数字
                    if (servo.ScaleItemList[j].Value == -100 || servo.ScaleItemList[j].Value < -90)
                    {
                        // Value -92 gives round((-92 + 105) / 100 * 14000) = 1820 with NumBer
                        // 28000.
                        servo.ScaleItemList[j].Position = Math.Round((servo.ScaleItemList[j].Value + 105) / 100 * NumBer / 2).ToString();
                    }
                    else if (servo.ScaleItemList[j].Value == 100 || servo.ScaleItemList[j].Value >= 95)
                        servo.ScaleItemList[j].Position = Math.Round((servo.ScaleItemList[j].Value + 98) / 100 * NumBer / 2).ToString();
                    else if (servo.ScaleItemList[j].Value >= -90 || servo.ScaleItemList[j].Value < 95)
                    {
                        servo.ScaleItemList[j].Position = Math.Round((servo.ScaleItemList[j].Value + 98) / 100 * NumBer / 2).ToString();
                    }

                    if (!(Convert.ToInt32(servo.ScaleItemList[j].Position) > 30))
                    {
                        servo.ScaleItemList[j].Position = "30";
                    }
                    if (!(Convert.ToInt32(servo.ScaleItemList[j].Position) < NumBer))
                    {
                        servo.ScaleItemList[j].Position = NumBer.ToString();
                    }
                    // Here AxisIndex comes from the caller, so an axis "03" becomes "3" on
                    // original points while fillers keep "03". The two forms are treated as
                    // different Index values when sorting and when matching effects.
                    servo.ScaleItemList[j].Index = Convert.ToInt32(servo.AxisIndex).ToString();
                    servo.ScaleItemList[j].Speed = "00";
                    servo.ScaleItemList[j].State = "00";
                    servo.ScaleItemList[j].IO = "00";
                    if (j > 0)
                    {
                        // The step count works as in Readjson, and gaps shorter than 50 units get
                        // no fillers.
                        int HelpT = (servo.ScaleItemList[j].Time - servo.ScaleItemList[j - 1].Time) / 25;
                        double HelpP = 0;
                        if (Convert.ToInt32(servo.ScaleItemList[j].Position) != Convert.ToInt32(servo.ScaleItemList[j - 1].Position))
                        {
                            IsRinght = false;
                            if (HelpT != 0)
                            {
                                HelpP = (Convert.ToInt32(servo.ScaleItemList[j].Position) - Convert.ToInt32(servo.ScaleItemList[j - 1].Position)) / HelpT;
                            }
                        }
                        else
                        {
                            IsRinght = true;
                            HelpP = Convert.ToInt32(servo.ScaleItemList[j].Position);
                        }
                        if (HelpT > 1)
                        {
                            for (int g = 0; g < HelpT - 1; g++)
                            {
                                Cls_ScaleItem HelpScaleItem = new Cls_ScaleItem();
                                HelpScaleItem.Time = servo.ScaleItemList[j - 1].Time + 25 * (g + 1);
                                if (!IsRinght)
                                {
                                    HelpScaleItem.Position = ((Convert.ToInt32(servo.ScaleItemList[j - 1].Position) + Math.Round(HelpP * (g + 1))).ToString());
                                }
                                else
                                {
                                    HelpScaleItem.Position = Math.Round(HelpP ).ToString();
                                }
                                HelpScaleItem.Speed = "00";
                                HelpScaleItem.Index = servo.AxisIndex;
                                HelpScaleItem.IO = "00";
                                HelpScaleItem.State = "00";
                                newScaleItemList.Add(HelpScaleItem);
                            }
                        }
                    }
                }
                servo.ScaleItemList = servo.ScaleItemList.Concat(newScaleItemList).ToList();
            }

            #region 字节转换
            Cls_ExecutiveCommunication cls_ExecutiveCommunication = new Cls_ExecutiveCommunication();
            List<byte> bytes = new List<byte>();

            //10个轴部分时间可能出现一样，因此需要组合在一起之后再排序
            List<Cls_ScaleItem> newItemlist = new List<Cls_ScaleItem>();
            // Merges the caller's servos in their list order before sorting.
            foreach (var item in TservoList)
            {
                newItemlist = newItemlist.Concat(item.ScaleItemList).ToList();
            }
            newItemlist = newItemlist.OrderBy(x => x.Time).ThenBy(x => x.Index).ToList();


            //处理特效列表             
            if (TservoList[0].EffectList != null)
            {
                if (TservoList[0].EffectList.Count != 0)
                {
                    foreach (var item in TservoList)
                    {
                        // Effects are matched against AxisIndex as the caller gave it. Fillers
                        // carry that same text, so they can match even where the normalised
                        // original points do not.
                        SetEffctList(item.EffectList, newItemlist, item.AxisIndex);
                    }
                }
            }
            for (int i = 0; i < newItemlist.Count; i++)
            {
                if (TservoList[0].EffectList != null)
                {
                    if (TservoList[0].EffectList.Count != 0)
                    {
                        var time = newItemlist[i].Time.ToString("X8").ToUpper();
                        bytes.Add((byte)Convert.ToInt16(time.Substring(0, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(2, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(4, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(6, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(newItemlist[i].Index));
                        bytes.Add((byte)Convert.ToInt16("03"));
                        bytes.Add((byte)1);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        if (newItemlist[i].Effect == null)
                        {
                            newItemlist[i].Effect = newItemlist[i - 1].Effect;
                            bytes.Add((byte)Convert.ToInt16(newItemlist[i].Effect));
                        }
                        else
                        {
                            bytes.Add((byte)Convert.ToInt16(newItemlist[i].Effect));
                        }
                        bytes.Add((byte)0);
                    }
                    else
                    {
                        var time = newItemlist[i].Time.ToString("X8").ToUpper();
                        bytes.Add((byte)Convert.ToInt16(time.Substring(0, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(2, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(4, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(time.Substring(6, 2), 16));
                        bytes.Add((byte)Convert.ToInt16(newItemlist[i].Index));
                        bytes.Add((byte)Convert.ToInt16("03"));
                        bytes.Add((byte)1);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                        bytes.Add((byte)0);
                    }
                }
                else
                {
                    var time = newItemlist[i].Time.ToString("X8").ToUpper();
                    bytes.Add((byte)Convert.ToInt16(time.Substring(0, 2), 16));
                    bytes.Add((byte)Convert.ToInt16(time.Substring(2, 2), 16));
                    bytes.Add((byte)Convert.ToInt16(time.Substring(4, 2), 16));
                    bytes.Add((byte)Convert.ToInt16(time.Substring(6, 2), 16));
                    bytes.Add((byte)Convert.ToInt16(newItemlist[i].Index));
                    bytes.Add((byte)Convert.ToInt16("03"));
                    bytes.Add((byte)1);
                    bytes.Add((byte)0);
                    bytes.Add((byte)0);
                    bytes.Add((byte)0);
                    bytes.Add((byte)0);
                    bytes.Add((byte)0);
                    bytes.Add((byte)0);
                }
                var time1 = newItemlist[i].Time.ToString("X8").ToUpper();
                bytes.Add((byte)Convert.ToInt16(time1.Substring(0, 2), 16));
                bytes.Add((byte)Convert.ToInt16(time1.Substring(2, 2), 16));
                bytes.Add((byte)Convert.ToInt16(time1.Substring(4, 2), 16));
                bytes.Add((byte)Convert.ToInt16(time1.Substring(6, 2), 16));
                bytes.Add((byte)Convert.ToInt16(newItemlist[i].Index));

                // Position 27720 formats as "00006C48", giving 00 00 6C 48.
                var position = Convert.ToInt32(newItemlist[i].Position).ToString("X8").ToUpper();
                bytes.Add((byte)Convert.ToInt16(position.Substring(0, 2), 16));
                bytes.Add((byte)Convert.ToInt16(position.Substring(2, 2), 16));
                bytes.Add((byte)Convert.ToInt16(position.Substring(4, 2), 16));
                bytes.Add((byte)Convert.ToInt16(position.Substring(6, 2), 16));
                var speed = Convert.ToInt32(newItemlist[i].Speed).ToString("X4").ToUpper();
                bytes.Add((byte)Convert.ToInt16(speed.Substring(0, 2), 16));
                bytes.Add((byte)Convert.ToInt16(speed.Substring(2, 2), 16));
                if (!newItemlist[i].IsDo4)
                {
                    bytes.Add((byte)Convert.ToInt16(newItemlist[i].State));
                    bytes.Add((byte)Convert.ToInt16(newItemlist[i].IO));
                }
                else
                {
                    bytes.Add((byte)Convert.ToInt16("50"));
                    bytes.Add((byte)Convert.ToInt16("50"));
                }
            }
            cls_ExecutiveCommunication.PCSendCommand = bytes;//拼接内容
            byte[] FileContent = cls_ExecutiveCommunication.PCSendCommand.ToArray();/*文件内容赋值*/

            ByteToFile(FileContent, AppDomain.CurrentDomain.BaseDirectory + Gamename + ".bin");//保存动作库

            #endregion
        }

        /// <summary>
        /// 调用接口返回结果拼接
        /// </summary>
        /// <param name="strList"></param>
        public List<LotRecord> GetLotList(List<string> strList)
        {
            // Each string must be a JSON object with a "data" member. That member is deserialized
            // as one LotRecord and its Com is set to "502". Output order follows strList, and a
            // string without "data" throws when ToString is called on the null result.
            List<LotRecord> list = new List<LotRecord>();
            foreach (var item in strList)
            {
                JsonReader reader1 = new JsonTextReader(new StringReader(item));
                var o = (JObject)JToken.ReadFrom(reader1);
                var a = o["data"].ToString();
                LotRecord lot = JsonConvert.DeserializeObject<LotRecord>(a);
                lot.Com = "502";
                list.Add(lot);
            }
            return list;
        }

        /// <summary>
        /// 将文件转化为Byte[]
        /// </summary>
        /// <param name="fileUrl">文件全路径名字</param>
        /// <returns></returns>
        public byte[] FileToByte(string fileUrl)
        {
            // Reads the whole file into a buffer sized from its length. Any exception, such as a
            // missing file or denied access, is caught and null is returned, so callers must check
            // for null.
            try
            {
                using (FileStream fs = new FileStream(fileUrl, FileMode.Open, FileAccess.Read))
                {
                    byte[] byteArray = new byte[fs.Length];
                    fs.Read(byteArray, 0, byteArray.Length);
                    return byteArray;
                }

            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Byte[]生成文件
        /// </summary>
        /// <param name="byteArray">Byte[]</param>
        /// <param name="fileName">文件生成地址和文件名</param>
        public static bool ByteToFile(byte[] byteArray, string fileName)
        {
            // FileMode.Create makes a new file or truncates an existing one. The result is true
            // only when the write finished without an exception. Any failure, including a null
            // array, returns false instead of throwing.
            bool flag = false;
            try
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(byteArray, 0, byteArray.Length);
                    flag = true;
                }
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;

        }

        /// <summary>
        /// Deletes fileName if it appears among the files or subfolders directly inside
        /// directoryPath. The match is exact string equality with the full paths that GetFiles and
        /// GetDirectories return, which begin with directoryPath as given, so fileName must be
        /// written the same way. A matching folder is deleted with everything in it.
        /// </summary>
        public void DeleteDirectory(string directoryPath, string fileName)
        {
            // The listing is fetched again on every pass, so the loop bound shrinks once a file is
            // deleted.
            for (int i = 0; i < Directory.GetFiles(directoryPath).ToList().Count; i++)
            {
                if (Directory.GetFiles(directoryPath)[i] == fileName)
                {
                    File.Delete(fileName);
                }
            }
            for (int i = 0; i < Directory.GetDirectories(directoryPath).ToList().Count; i++)
            {
                if (Directory.GetDirectories(directoryPath)[i] == fileName)
                {
                    Directory.Delete(fileName, true);
                }
            }
        }
        /// <summary>
        /// Pulses per motor revolution, default 28000. It scales every Value-to-Position conversion
        /// and is the upper clamp for positions.
        /// </summary>
        private int _NumBer = 28000;   //电机一圈的Pul

        /// <summary>
        /// Backing list for Readjson only; the other methods build their own local lists.
        /// </summary>
        private List<Cls_Servo> servoList = new List<Cls_Servo>();

        private double _threshold = 50;

        /// <summary>
        /// Flag rewritten for every pair of neighbouring points during interpolation. Its value
        /// carries no meaning from one call to the next.
        /// </summary>
        private bool IsRinght = false;
    }
}
