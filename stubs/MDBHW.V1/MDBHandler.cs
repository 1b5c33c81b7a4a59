// Stand-in for the vendor's MDB card-reader driver MDBHW.V1 and the reader behind it (not in the repo, on no registry).
// Only the members Card_Service2's Program.cs uses. It never pays by itself: a card is tapped only by a call to Tap()
// or by the operator typing "tap" on the program's console (read once JsonCallBack has been called).
// An open payment times out after the seconds given to PayStart; PayCancle ends it; a new PayStart replaces it.
namespace MDBHW.V1
{
    public class ControlHandler
    {
        public bool debug;
    }

    public class CardActions
    {
        public event EventHandler<int> OnPaySuccess;
        internal void PaySuccess(object s, int cents) => OnPaySuccess?.Invoke(s, cents);
    }

    public class MDBHandler
    {
        public ControlHandler ControlHandler { get; } = new ControlHandler();
        public CardActions CardActions { get; } = new CardActions();
        public event Action<string> OnDispense;

        readonly object gate = new object();
        int cents, session;
        Action<int> done;
        Timer timer;

        void Log(string s)
        {
            if (ControlHandler.debug) Console.WriteLine("[MDB] " + s);
        }

        /// <summary>Opens a payment of <paramref name="money"/> cents; <paramref name="callback"/> gets the cents once a card has paid.</summary>
        public void PayStart(int money, Action<int> callback, int seconds)
        {
            lock (gate)
            {
                timer?.Dispose();
                cents = money;
                done = callback;
                var id = ++session;
                timer = new Timer(_ => End(id, "timeout"), null, seconds * 1000, Timeout.Infinite);
            }
            Log($"PayStart {money} cents, waiting {seconds}s for a card");
        }

        public void PayCancle()
        {
            lock (gate)
            {
                if (done == null) { Log("PayCancle: no payment open"); return; }
                End(session, "cancelled");
            }
        }

        void End(int id, string why)
        {
            lock (gate)
            {
                if (id != session || done == null) return;
                done = null;
                timer?.Dispose();
            }
            Log($"payment of {cents} cents {why}");
        }

        /// <summary>A card is tapped at the reader: pays the open payment, if any.</summary>
        public void Tap()
        {
            Action<int> cb;
            int paid;
            lock (gate)
            {
                cb = done;
                paid = cents;
                if (cb == null) { Log("tap: no payment open"); return; }
                done = null;
                timer?.Dispose();
            }
            Log($"card paid {paid} cents");
            CardActions.PaySuccess(this, paid);
            OnDispense?.Invoke($"dispense {paid}");
            cb(paid);
        }

        /// <summary>Starts the reader's operator channel: each console line "tap" taps a card.</summary>
        public void JsonCallBack(string name)
        {
            Log("operator channel open: type 'tap' to tap a card");
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    if (line.Trim() == "tap")
                        try { Tap(); } catch (Exception ex) { Console.WriteLine(ex.Message); }
            }) { IsBackground = true, Name = name }.Start();
        }
    }

    public class MDBHandler2 : MDBHandler
    {
    }
}
