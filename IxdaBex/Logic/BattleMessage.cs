/*
 * Shows one battle message that fades out over 5000 ms of game time. Show restarts the timer, and
 * Update, called once per frame, moves it on by BattleController.ms. txtMessage must be assigned
 * before the first Update.
 */
using System.Windows.Controls;
using IxdaBex.Players;

namespace IxdaBex.Logic {
    public static class BattleMessage {
        public static double time;
        static string msg;
        const double TotalTime = 5000;
        public static TextBlock txtMessage;

        public static void Show(string msg) {
            BattleMessage.time = BattleMessage.TotalTime;
            BattleMessage.msg = msg;
        }

        public static void Show(string msg, Player player) {
            // Messages about any player other than playerA are dropped.
            if(player == BattleController.playerA) {
                Show(msg);
            }
        }

        public static void Update() {
            if(txtMessage.Text != msg) {
                txtMessage.Text = msg;
            }
            if(time > 0) {
                time -= BattleController.ms;
                if(time <= 0) {
                    time = 0;
                }
                // Opacity falls from 2 to 0, so it is at 1 or above for the first 2500 ms. For
                // example, 4000 ms left gives 1.6 and 1000 ms gives 0.4.
                txtMessage.Opacity = time / TotalTime * 2;
            }
        }
    }
}
