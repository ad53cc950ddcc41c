using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Threading;

namespace ZusiMeter.ZusiMeterGaugesLib.Gimmicks;

/// <summary>
/// Sends a text as Morse code through Edge: after Send, Edge is true for each dot and dash and false
/// in between, at BpM letters per minute (one letter counted as 10 dot lengths).
/// </summary>
public class Morse : INotifyPropertyChanged
{
    private static readonly Dictionary<char, string> _codes = new Dictionary<char, string>
    {
        ['a'] = ".-", ['b'] = "-...", ['c'] = "-.-.", ['d'] = "-..", ['e'] = ".", ['f'] = "..-.",
        ['g'] = "--.", ['h'] = "....", ['i'] = "..", ['j'] = ".---", ['k'] = "-.-", ['l'] = ".-..",
        ['m'] = "--", ['n'] = "-.", ['o'] = "---", ['p'] = ".--.", ['q'] = "--.-", ['r'] = ".-.",
        ['s'] = "...", ['t'] = "-", ['u'] = "..-", ['v'] = "...-", ['w'] = ".--", ['x'] = "-..-",
        ['y'] = "-.--", ['z'] = "--..",
        ['0'] = "-----", ['1'] = ".----", ['2'] = "..---", ['3'] = "...--", ['4'] = "....-",
        ['5'] = ".....", ['6'] = "-....", ['7'] = "--...", ['8'] = "---..", ['9'] = "----.",
    };

    private readonly StringBuilder _text = new StringBuilder();
    private readonly DispatcherTimer _timer = new DispatcherTimer();
    private readonly Queue<(bool on, int units)> _steps = new Queue<(bool on, int units)>();
    private bool _edge;

    public Morse()
    {
        _timer.Tick += (s, e) => NextStep();
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Letters per minute; 20 gives a dot of 300 ms.
    /// </summary>
    public int BpM { get; set; } = 60;

    public bool Edge
    {
        get => _edge;
        private set
        {
            if (_edge != value)
            {
                _edge = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Edge)));
            }
        }
    }

    public void AppendText(string text) => _text.Append(text);

    /// <summary>
    /// Starts sending the whole text from its beginning; a transmission under way is dropped.
    /// Characters without a Morse code count as a word gap.
    /// </summary>
    public void Send()
    {
        _timer.Stop();
        _steps.Clear();
        foreach (char c in _text.ToString().ToLowerInvariant())
        {
            if (_codes.TryGetValue(c, out var code))
            {
                foreach (char sign in code)
                {
                    _steps.Enqueue((true, sign == '-' ? 3 : 1));
                    _steps.Enqueue((false, 1));
                }
                // The gap after a letter is 3 dots, one of them already queued.
                _steps.Enqueue((false, 2));
            }
            else
            {
                _steps.Enqueue((false, 7));
            }
        }
        NextStep();
    }

    private void NextStep()
    {
        if (_steps.Count == 0)
        {
            _timer.Stop();
            Edge = false;
            return;
        }

        var (on, units) = _steps.Dequeue();
        Edge = on;
        _timer.Interval = TimeSpan.FromMilliseconds(units * 6000.0 / Math.Max(1, BpM));
        _timer.Start();
    }
}
