/*
 * A child-oriented learning window. A welcome screen takes a name, then a subject screen leads
 * either to the alphabet or to arithmetic practice. Alphabet buttons call SelectLetter, which
 * shows the letter pair and its writing tip and restarts a clip animation. The math side keeps the
 * current problem in fields that GenerateNewMathProblem writes and CheckMathAnswer_Click reads. A
 * correct answer schedules the next problem on a timer. userName is shared by the greetings on
 * both sides, and looping background music plays throughout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace AlphabetForKids
{
    public partial class MainWindow : Window
    {
        #region Приватные поля
        /// <summary>
        /// Default name, shown in greetings until StartApp_Click receives non-blank input.
        /// </summary>
        private string userName = "Друг";
        private char currentLetter = 'А';

        // Поля для математики
        private int mathNum1, mathNum2, correctMathAnswer;
        private string mathOp = "+";
        /// <summary>
        /// One Random instance is reused for every problem, so successive problems come from a
        /// single sequence.
        /// </summary>
        private Random random = new Random();
        /// <summary>
        /// The pending next-problem timer, which a later correct check can stop. It is null until
        /// the first correct answer.
        /// </summary>
        private DispatcherTimer nextProblemTimer;
        #endregion
        private MediaPlayer bgPlayer = new MediaPlayer();

        // Весь русский алфавит
        private readonly List<char> alphabet = new List<char> {
            'А', 'Б', 'В', 'Г', 'Д', 'Е', 'Ё', 'Ж', 'З', 'И', 'Й', 'К', 'Л', 'М', 'Н', 'О', 'П', 'Р', 'С', 'Т', 'У', 'Ф', 'Х', 'Ц', 'Ч', 'Ш', 'Щ', 'Ъ', 'Ы', 'Ь', 'Э', 'Ю', 'Я'
        };

        // Универсальные инструкции по пропису для всего алфавита
        private readonly Dictionary<char, string> writingInstructions = new Dictionary<char, string>
        {
            { 'А', "Заглавная: ведём наклонную линию вверх, затем вниз и делаем поясок. Строчная: пишем кружок и хвостик справа." },
            { 'Б', "Заглавная: прямая спинка вниз, овал внизу и шляпка вверху. Строчная: овал и вверх плавный крючок." },
            { 'В', "Заглавная: линия вниз и два полуовала справа. Строчная: петелька вверх, овал внизу." },
            { 'Г', "Заглавная: палочка вниз и козырёк вправо. Строчная: плавный крючок сверху вниз." },
            { 'Д', "Заглавная: шапочка, ножка вниз, петелька и подставка. Строчная: овал и петелька уходит вниз." },
            { 'Е', "Заглавная: дуга и две петельки. Строчная: маленькая плавная петелька." },
            { 'Ё', "Пишется как буква Е, но сверху обязательно добавляем две яркие точки!" },
            { 'Ж', "Заглавная и строчная: наклонная линия, полуовал слева, крестик в центре и полуовал справа." },
            { 'З', "Заглавная: верхний полуовал и нижний полуовал. Строчная: маленький верхний овал и нижняя петелька." },
            { 'И', "Заглавная: ножка, диагональ снизу вверх и ножка вниз. Строчная: две палочки с закруглением снизу." },
            { 'Й', "Пишется точно как буква И, а сверху добавляем маленькую галочку-птичку!" },
            { 'К', "Заглавная: прямая спинка и две наклонные лапки. Строчная: уменьшенная копия заглавной." },
            { 'Л', "Заглавная: начинаем с крючка снизу, подъем вверх и спуск направо. Строчная: точно такая же, но поменьше." },
            { 'М', "Заглавная: две верхушки-уголка соединены в центре. Строчная: повторяет форму заглавной." },
            { 'Н', "Заглавная: две вертикальные палочки, соединённые мостиком. Строчная: аналогично." },
            { 'О', "Заглавная: большой ровный овал против часовой стрелки. Строчная: маленький аккуратный овал." },
            { 'П', "Заглавная: две ножки и ровная перекладина сверху. Строчная: палочка, мостик и крючок." },
            { 'Р', "Заглавная: длинная спинка и овал в верхней части. Строчная: ножка уходит вниз, сверху овал." },
            { 'С', "Заглавная: большой открытый полуовал влево. Строчная: маленький полуовал." },
            { 'Т', "Заглавная: шляпка сверху и ножка по центру. Строчная: палочка с закруглением или три ножки." },
            { 'У', "Заглавная: глубокий крючок и длинная ножка влево. Строчная: закругление и петелька вниз." },
            { 'Ф', "Заглавная и строчная: центральная палочка и два овала по бокам." },
            { 'Х', "Заглавная и строчная: две пересекающиеся крест-накрест линии." },
            { 'Ц', "Заглавная: два крючка снизу и маленькая петелька справа. Строчная: аналогично в строке." },
            { 'Ч', "Заглавная: закругление сверху и ножка вниз. Строчная: чашечка и палочка с хвостиком." },
            { 'Ш', "Заглавная: три вертикальные ножки, соединенные снизу. Строчная: такая же, меньше размером." },
            { 'Щ', "Пишется как Ш, но в правом нижнем углу добавляется маленькая петелька!" },
            { 'Ъ', "Заглавная и строчная: козырёк слева, спинка вниз и маленький животик." },
            { 'Ы', "Заглавная и строчная: палочка с овалом внизу и соседняя прямая ножка." },
            { 'Ь', "Заглавная и строчная: прямая вертикальная палочка и аккуратный овал снизу." },
            { 'Э', "Заглавная: полуовал, открытый вправо, и язычок посередине. Строчная: маленькая э." },
            { 'Ю', "Заглавная: палочка, перекладина и большой овал справа. Строчная: уменьшенная копия." },
            { 'Я', "Заглавная: закруглённая головка, спинка и ножка вправо. Строчная: малая я." }
        };

        public MainWindow()
        {
            // This must run first: the calls below use named elements (AlphabetPanel,
            // VolumeSlider, TxtMathProblem) and the AnimatedLetterButton resource, which only
            // exist after it runs.
            InitializeComponent();
            GenerateAlphabetButtons();
            PlayBackgroundMusic();
            // A problem is generated at startup so the math screen already shows one when first
            // opened.
            GenerateNewMathProblem();
        }

        private void PlayBackgroundMusic()
        {
            // Any exception from opening or playing is swallowed, so the window still opens, just
            // without music.
            try
            {
                // The file is looked up next to the executable. If it is absent, nothing plays and
                // no error is shown.
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PROMISED FUTURE.mp3");
                if (File.Exists(path))
                {
                    bgPlayer.Open(new Uri(path, UriKind.Absolute));
                    // The starting volume follows the slider's current position. Later moves go
                    // through VolumeSlider_ValueChanged.
                    bgPlayer.Volume = VolumeSlider.Value;
                    // Looping is done by rewinding to zero and playing again each time playback
                    // ends.
                    bgPlayer.MediaEnded += (s, e) => { bgPlayer.Position = TimeSpan.Zero; bgPlayer.Play(); };
                    bgPlayer.Play();
                }
            }
            catch { }
        }

        private void VolumeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (bgPlayer != null)
            {
                // The slider value is passed on unchanged as the player volume.
                bgPlayer.Volume = e.NewValue;
            }
        }
        #region Навигация меню
        private void StartApp_Click(object sender, RoutedEventArgs e)
        {
            // Whitespace-only input keeps the previous name. For example, "  Маша " is trimmed to
            // "Маша".
            if (!string.IsNullOrWhiteSpace(TxtName.Text)) userName = TxtName.Text.Trim();
            WelcomeScreen.Visibility = Visibility.Collapsed;
            SubjectSelectionScreen.Visibility = Visibility.Visible;
            TxtSubjectGreeting.Text = $"Отлично, {userName}! Что будем изучать сегодня?";
        }

        private void SelectAlphabet_Click(object sender, RoutedEventArgs e)
        {
            SubjectSelectionScreen.Visibility = Visibility.Collapsed;
            MainAppScreen.Visibility = Visibility.Visible;
            AlphabetContainer.Visibility = Visibility.Visible;
            MathContainer.Visibility = Visibility.Collapsed;
            // Opening the alphabet always resets to the first letter and restarts the writing
            // animation.
            SelectLetter('А');
        }

        private void SelectMath_Click(object sender, RoutedEventArgs e)
        {
            SubjectSelectionScreen.Visibility = Visibility.Collapsed;
            MainAppScreen.Visibility = Visibility.Visible;
            MathContainer.Visibility = Visibility.Visible;
            AlphabetContainer.Visibility = Visibility.Collapsed;
            // No new problem is generated here. The one left by the constructor or the last timer
            // tick stays on screen.
            TxtGreeting.Text = userName + ", давай решать веселые примеры по математике!";
        }

        private void BackToSubjectSelection_Click(object sender, RoutedEventArgs e)
        {
            MainAppScreen.Visibility = Visibility.Collapsed;
            // The inner containers are left as they are, because the next subject click sets both
            // of them again.
            SubjectSelectionScreen.Visibility = Visibility.Visible;
        }
        #endregion

        #region Логика Алфавита
        private void GenerateAlphabetButtons()
        {
            // Clearing first means a repeated call won't add a second set of buttons.
            AlphabetPanel.Children.Clear();
            foreach (char c in alphabet)
            {
                Button btn = new Button
                {
                    Content = c.ToString(),
                    Style = (Style)FindResource("AnimatedLetterButton")
                };
                // Each iteration's c is a fresh variable in C#, so every button selects its own
                // letter, not the last one.
                btn.Click += (s, e) => SelectLetter(c);
                AlphabetPanel.Children.Add(btn);
            }
        }

        private void SelectLetter(char letter)
        {
            // Letters in the alphabet list are already uppercase, so ToUpper leaves them as is.
            // ToLower gives the pair, for example 'Ё' gives 'ё'.
            currentLetter = char.ToUpper(letter);
            char lower = char.ToLower(letter);

            TxtSelectedTitle.Text = $"Буква {currentLetter} (Заглавная и строчная)";
            TxtTemplate.Text = $"{currentLetter} {lower}";
            TxtAnimated.Text = $"{currentLetter} {lower}";

            // Every letter in the alphabet list has an entry. A character without one would leave
            // the previous greeting in place.
            if (writingInstructions.ContainsKey(currentLetter))
            {
                TxtGreeting.Text = $"{userName}, вот как пишется «{currentLetter}»: {writingInstructions[currentLetter]}";
            }
            StartWritingAnimation();
        }

        private void StartWritingAnimation()
        {
            // Passing null removes the running animation. Without this, the local Rect assignment
            // below would be hidden by the old animated value and the reveal would not restart
            // from zero width.
            WritingClip.BeginAnimation(RectangleGeometry.RectProperty, null);
            WritingClip.Rect = new Rect(0, 0, 0, 500);

            // The clip width grows from 0 to 1000 at a fixed height of 500 over 2.5 s, revealing
            // the clipped content from left to right. HoldEnd keeps it fully open afterwards.
            RectAnimation anim = new RectAnimation
            {
                From = new Rect(0, 0, 0, 500),
                To = new Rect(0, 0, 1000, 500),
                Duration = TimeSpan.FromSeconds(2.5),
                FillBehavior = FillBehavior.HoldEnd
            };
            WritingClip.BeginAnimation(RectangleGeometry.RectProperty, anim);
        }
        #endregion

        #region Логика Математики
        private void GenerateNewMathProblem()
        {
            // Addition and subtraction are equally likely.
            mathOp = random.Next(0, 2) == 0 ? "+" : "-";

            if (mathOp == "+")
            {
                // The upper bound of Next is exclusive, so both operands are 1..9 and the sum is
                // 2..18.
                mathNum1 = random.Next(1, 10);
                mathNum2 = random.Next(1, 10);
                correctMathAnswer = mathNum1 + mathNum2;
            }
            else
            {
                // num1 is 2..14 and num2 is 1..num1-1, so the difference is 1..13 and never zero
                // or negative. For example, num1 = 2 forces num2 = 1 and an answer of 1.
                mathNum1 = random.Next(2, 15);
                mathNum2 = random.Next(1, mathNum1);
                correctMathAnswer = mathNum1 - mathNum2;
            }

            // Rendered as, for example, "7 - 3 = ", with the child typing the answer into
            // TxtMathAnswer.
            TxtMathProblem.Text = $"{mathNum1} {mathOp} {mathNum2} = ";
            // Clearing both boxes stops the old answer and verdict from carrying over to the new
            // problem.
            TxtMathAnswer.Text = "";
            TxtMathResult.Text = "";
        }

        private void CheckMathAnswer_Click(object sender, RoutedEventArgs e)
        {
            // Empty or non-numeric text gets the orange prompt. Negative numbers still parse and
            // are simply judged wrong.
            if (int.TryParse(TxtMathAnswer.Text.Trim(), out int userAnswer))
            {
                if (userAnswer == correctMathAnswer)
                {
                    TxtMathResult.Foreground = Brushes.Green;
                    TxtMathResult.Text = "🎉 Молодец, " + userName + "! Всё верно!";

                    // A correct check stops the timer still pending from an earlier one, so the
                    // problem is replaced once, 1.5 s after the last correct check. Each tick stops
                    // its own timer, so every one fires only once.
                    nextProblemTimer?.Stop();
                    // A new timer is made for each correct check, and its handler closes over this
                    // local instance.
                    DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1.5) };
                    timer.Tick += (s, args) => { timer.Stop(); GenerateNewMathProblem(); };
                    nextProblemTimer = timer;
                    timer.Start();
                }
                else
                {
                    // A wrong answer keeps the same problem so the child can try again.
                    TxtMathResult.Foreground = Brushes.Red;
                    TxtMathResult.Text = "❌ Неправильно. Попробуй ещё раз!";
                }
            }
            else
            {
                TxtMathResult.Foreground = Brushes.Orange;
                TxtMathResult.Text = "Введи число!";
            }
        }
        #endregion
    }
}
