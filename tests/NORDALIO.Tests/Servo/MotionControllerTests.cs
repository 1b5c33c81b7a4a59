using AlvaLix;
using ServoAdpater;

namespace NORDALIO.Tests.Servo
{
    [Collection("Servo boards")]
    public class MotionControllerTests(ServoBoardsFixture f)
    {
        [Fact]
        public void Discovery_finds_both_boards()
        {
            Assert.Contains("BoardA", f.Models.Keys);
            Assert.Contains("BoardB", f.Models.Keys);
            Assert.Equal(new[] { "127.0.0.11", "127.0.0.12" }, MotionController.myLOTList.Select(l => l.ip).Order());
            Assert.All(f.Models.Values, m => Assert.Equal(6, m.Servos.Count));
        }

        [Fact]
        public void Rename_is_confirmed_and_the_board_list_follows()
        {
            string Names() => string.Join(",", MotionController.myLOTList.Select(l => l.name).Order());
            foreach (var (name, expected) in new[] { ("BoardC", "BoardA,BoardC"), ("BoardB", "BoardA,BoardB") })
            {
                var before = MotionController.myLOTList;
                Assert.True(f.Servo.ChangeModelName("127.0.0.12", name));
                Assert.True(TestApp.Wait(() => MotionController.myLOTList != before && Names() == expected, 6000), Names());
            }
        }

        [Fact]
        public void ActionAx_sends_the_position_frame_and_reads_the_position_back()
        {
            var board = f.Host["BoardA"];
            lock (board.Frames) board.Frames.Clear();
            f.Servo.ActionAx(2, 50, 0.5);
            // axis 2 -> address 528+2, (50+100)/100*28000/2 = 21000 pulses, speed 0.5*4000, CRC16
            var expected = Convert.FromHexString("010C0004000002120000520807D00000E475");
            Assert.True(TestApp.Wait(() => { lock (board.Frames) return board.Frames.Any(x => x.SequenceEqual(expected)); }));
            Assert.Equal(21000, board.Position[2]);
            Assert.True(TestApp.Wait(() => Math.Abs(f.Servo.GetPosition(2, "BoardA") - 50) < 1e-9));
            f.Host["BoardB"].Position[2] = 7000; // BoardB's axis 2 elsewhere: 7000/28000*2*100-100 = -50
            Assert.True(TestApp.Wait(() => Math.Abs(f.Servo.GetPosition(2, "BoardB") + 50) < 1e-9));
            Assert.Equal(50, f.Servo.GetPosition(2, "BoardA"), 9);
            Assert.Equal(25, f.Servo.GetAxisPosition_Rotation(2, "BoardB"), 9); // 7000/28000*100
            Assert.Equal(150, f.Servo.GetAxisPositionAbs_Rotation(2, "BoardA"), 9); // 21000/28000*200
        }

        [Fact]
        public void Motion_json_is_encoded_to_the_bin_the_board_plays()
        {
            const string json = """
                {"Actions":{"1":[{"Time":0,"Value":-100},{"Time":50,"Value":0}]},
                 "Effects":{"1":[{"Time":0,"Index":0,"Value":false},{"Time":50,"Index":1,"Value":true}]}}
                """;
            f.Servo.SendFileStrToAllModel("enc", json);
            var board = f.Host["BoardA"];
            // 26 bytes a point: [time][axis][03][01][0000 0000][DO][00] [time][axis][position][speed][state][io]; 25 ms filler point between
            var expected = Convert.FromHexString(
                "00000000010301000000000000" + "0000000001000002BC00000000" +
                "00000019010301000000000000" + "000000190100001C2A00000000" +
                "00000032010301000000000200" + "00000032010000359800000000");
            Assert.Equal(expected, File.ReadAllBytes(Path.Combine(board.MovieDir, "enc.bin")));

            Assert.True(f.Servo.CheckFile("enc"));
            Assert.Equal(TimeSpan.FromMilliseconds(50), f.Servo.GetFileTime("enc"));
            f.Servo.StartAction("enc");
            List<(int Time, int Axis, int Position, int Effect)> played = null;
            Assert.True(TestApp.Wait(() => { lock (board.Played) played = board.Played.ToList(); return played.Count == 3; }));
            Assert.Equal(new[] { (0, 1, 700, 0), (25, 1, 7210, 0), (50, 1, 13720, 2) }, played);
        }

        [Fact]
        public void Motion_file_is_uploaded_to_both_boards()
        {
            f.Servo.DownLoadStopAction();
            foreach (var board in f.Host.Boards)
                Assert.Equal(6 * 41 * 26, new FileInfo(Path.Combine(board.MovieDir, "stop_action.bin")).Length);
            Assert.False(File.Exists(Path.Combine(AppContext.BaseDirectory, "stop_action.bin")));
        }

        [Fact]
        public void Boards_are_polled_again_after_a_failed_upload_and_a_missing_file()
        {
            var board = f.Host["BoardB"];
            Directory.Move(board.MovieDir, board.MovieDir + ".off"); // BoardB refuses the upload
            try { f.Servo.SendFileStrToAllModel("lost", """{"Actions":{"1":[{"Time":0,"Value":0}]},"Effects":{"1":[]}}"""); }
            finally { Directory.Move(board.MovieDir + ".off", board.MovieDir); }
            board.RaiseAlarm(4, 9);
            Assert.True(TestApp.Wait(() => f.Alarms.Any(a => a.ModelName == "BoardB" && a.Number == 4 && a.IsErro)));
            f.Servo.ResetAlarm("BoardB");

            var first = f.Host[MotionController.myLOTList[0].name];
            Assert.Equal("没有动作文件", Assert.Throws<Exception>(() => f.Servo.GetFileTime("none")).Message);
            first.RaiseAlarm(5, 9);
            Assert.True(TestApp.Wait(() => f.Alarms.Any(a => a.ModelName == first.Name && a.Number == 5 && a.IsErro)));
            f.Servo.ResetAlarm(first.Name);
        }

        [Fact]
        public void Input_change_of_each_board_is_reported()
        {
            f.Host["BoardA"].DI = 5;
            Assert.True(TestApp.Wait(() => f.Inputs.Any(d => d.ModelName == "BoardA" && d.DOStates[0] && d.DOStates[2])));
            f.Host["BoardB"].DI = 5;
            Assert.True(TestApp.Wait(() => f.Inputs.Any(d => d.ModelName == "BoardB" && d.DOStates[0] && d.DOStates[2])));
            f.Host["BoardA"].DI = f.Host["BoardB"].DI = 0;
        }

        [Fact]
        public void Delayed_motion_is_led_in_at_the_bottom_and_interpolated_in_time_order()
        {
            var file = new ActionFileItem { Actions = new() { [1] = new() { new() { Time = 0, Value = 50 }, new() { Time = 1000, Value = 50 } } } };
            file.SetActionRelay(1500);
            var points = file.Actions[1];
            Assert.Equal(new[] { 0, 1000, 1500, 2500 }, points.Select(o => o.Time));
            Assert.Equal(-25, points.CalculationValue(TimeSpan.FromMilliseconds(1250)), 9); // -100 at 1000 ms, 50 at 1500 ms
        }

        [Fact]
        public void Alarm_is_raised_and_reset()
        {
            var board = f.Host["BoardB"];
            board.RaiseAlarm(3, 7);
            Assert.True(TestApp.Wait(() => f.Alarms.Any(a => a.ModelName == "BoardB" && a.Number == 3 && a.IsErro)));
            f.Servo.ResetAlarm("BoardB");
            Assert.True(TestApp.Wait(() => f.Alarms.Any(a => a.ModelName == "BoardB" && a.Number == 3 && !a.IsErro)));
            Assert.Equal(0, board.AlarmCode[3]);
        }
    }
}
