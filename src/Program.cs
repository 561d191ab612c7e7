/*
 * Starts the service: Main loads the settings, schedule and alert files, then starts the USB,
 * command, web, speech and checker workers and runs a message loop. Two more threads run beside
 * it, one reading console commands and one hiding the console when it is minimised.
 * Program.noticon is shared with the USB thread, which writes its tooltip, and window_state is
 * kept in step by the tray click handler and the minimise watcher so each click toggles correctly.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Speech.Synthesis;
using System.Speech.Recognition;
using System.Speech.AudioFormat;
using NAudio.Wave;
using System.Media;
using System.Windows.Forms;
using System.Threading;
using System.Web;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Win32;
using ComDevLib;


namespace WebComDev
{
    class Program
    {
        public static NotifyIcon noticon = new NotifyIcon();
        /// <summary>
        /// Kept in a static field so the delegate handed to native code stays reachable and is not
        /// collected while the console may still call it.
        /// </summary>
        static NativeMethods.ComDevEventHandler _handler;
        static ContextMenu cm;
        static MenuItem mi_exit;

        static int window_state = 9; // 9 show window
        //Общие настройки
        public static string fileSettings = "settings.xml";
        public static string fileSchedulers = "scheduler.xml";
        public static string fileAlerts = "alerts.xml";
        //Строковый менеджер
        
        static ResourceManager stringManager;

        [STAThread]
        static void Main()
        {                    
            AppLocation.softDIR = Application.StartupPath; 
            //Загрузчик настроек
            Sett.getSettings = Sett.getSettings.Load(fileSettings);
            // Settings were loaded just before this and ahead of everything else because nearly
            // all code below, including the static time window in TTS, reads Sett.getSettings.
            Sched.getSchedule = Sched.getSchedule.Load(fileSchedulers);
            Alrt.getAlerts = Alrt.getAlerts.Load(fileAlerts);
            Sett.getSettings.getTermID();
            //Задаем язык программы
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ru-RU");
            // Only the UI culture was changed, which picks the ru-RU resources this manager
            // returns; formatting such as ToShortTimeString still follows the thread's
            // CurrentCulture.
            stringManager = new ResourceManager("WebComDev.locales.locale", Assembly.GetExecutingAssembly());

            _handler += new NativeMethods.ComDevEventHandler(CHandler);
            // Once registered, closing the console or Ctrl+C first hides the tray icon; CHandler
            // returns false, so the default handling still ends the process.
            NativeMethods.SetConsoleCtrlHandler(_handler, true);

            CheckTimer checker = new CheckTimer();

         
            // Without EXE.ico there is no visible tray icon and no Exit menu item, yet the USB
            // thread still sets noticon's Text.
            if (File.Exists("EXE.ico") == true)
            {
                // Create a simple tray menu with only one item.
                cm = new ContextMenu();
                mi_exit = new MenuItem(stringManager.GetString("Exit"),new EventHandler(mi_exit_Click));
                cm.MenuItems.Add(mi_exit);

                //Добавляем свойства иконки
                Icon icon = new Icon("EXE.ico");
                noticon.Icon = icon;
                noticon.Visible = true;
                noticon.ContextMenu = cm;
                noticon.MouseClick += new MouseEventHandler(noticon_MouseClick);

            }

            //Изменяем заголовок, цветовую схему консоли
            Console.Title = stringManager.GetString("Ver");
            Console.ForegroundColor = ConsoleColor.Green;
            

            //Основные потоки для многозадачности
            checker.snmpChecker();
            ComDevLib.usb.init();
            Usb_thread.init();
            Commands.init();
            Web_server.init();
            TTS.init();

            //Ждем, пока подключимся к железке
            int i;
            // Waits at most 10 × 100 ms, about one second, for the device ID; startup goes on
            // whether or not it arrived.
            for (i = 0; ComDevLib.usb.devIDread == false && i < 10; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            
            //Инициализируем демон обратной связи
            DemoMode.init();

                //Мониторинг файлов тест
                FSWatcher.Run();

                //Системный календарь
                Calendar.Run();
                

                //Асинхронные проверки
                checker.termChecker();
                checker.chartAdder(); //добавляем точки графика 
                
           
            //А теперь поток взаимодействия с внешним миром

            Thread workflow = new Thread(new ThreadStart(app_events));
            // Both loops run on foreground threads, the reader until its input ends, so the process
            // ends only through Environment.Exit or the console closing.
            Thread read_commands = new Thread(new ThreadStart(Program.read_commands));
            workflow.Start();            
            read_commands.Start();
            

            //Проигрываем аудио приветствие
            TTS.say(random.generate(Sett.getSettings.TTSsys[0], Sett.getSettings.head, DateTime.Now.ToShortTimeString()), true);
            //Воспроизводим фоновую музыку
            TTS.soundplay(Sett.getSettings.head);
            // The greeting and background track queued above are silent unless snd is on and
            // TTS.checkTime has already set sndOnTime. Application.Run then runs a formless
            // message loop on this STA thread, which is what delivers the tray icon's click and
            // menu events.
            Application.Run();


            
        }
        static void read_commands()
        {
            while(true)
            {
                Console.Write(stringManager.GetString("CommandBegin"));
                string cmd = Console.ReadLine();
                // The end of the input ends the reading; the service goes on.
                if (cmd == null) return;
                String cmd_arg = cmd ;
                // The command word is the text before the first space and the argument the trimmed
                // rest: "led 3 on" gives "led" and "3 on". A line with no space, or one starting
                // with a space (IndexOf is 0), is passed whole, with arg left as a single space.
                if (cmd.IndexOf(" ") > 0)
                {
                    cmd_arg = cmd.Substring(0, cmd.IndexOf(" ")).Trim();                    
                }
                String arg = " ";
                if (cmd.IndexOf(" ") > 0) {
                    arg = cmd.Substring(cmd.IndexOf(" ")).Trim();

                }
                Commands.do_commands(cmd_arg, arg, 10);

            }
        }

        static void app_events()
        {
            while (true)
            {
                NativeMethods.Windowplacement placement;
                placement = new NativeMethods.Windowplacement();

                placement.length = Marshal.SizeOf(placement);
                NativeMethods.GetWindowPlacement(NativeMethods.GetConsoleWindow(), ref placement);

                // Every 100 ms a minimised console is hidden so it leaves the taskbar, and
                // window_state becomes 0 so the next tray click restores it instead of hiding it
                // again.
                if (placement.showCmd == 2) // 2 - minimized, 3 - maximized
                {
                    NativeMethods.ShowWindow(NativeMethods.GetConsoleWindow(), 0); //0 - hide
                    window_state= 0;
                }
                Thread.Sleep(100);
            }
        }    

        /// <summary>
        /// Обработчик событий 
        /// </summary>
        private static bool CHandler(NativeMethods.CtrlType sig)
        {
            noticon.Visible = false;
            return false;
        }  

        /// <summary>
        /// Обработка меню при клике
        /// </summary>
        private static void noticon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A left click toggles on window_state: 0 restores the console with code 9 and
                // brings it to the front, and any other value hides it.
                if (window_state == 0)
                {
                    NativeMethods.ShowWindow(NativeMethods.GetConsoleWindow(), 9);                    
                    window_state = 9;
                    NativeMethods.SetForegroundWindow(NativeMethods.GetConsoleWindow());
                }
                else
                {
                    NativeMethods.ShowWindow(NativeMethods.GetConsoleWindow(), 0);
                    window_state = 0;
                }

            }
        }
        public static void mi_exit_Click(object sender, EventArgs e)
        {
            // The menu is disposed and the icon hidden before Environment.Exit, which ends every
            // thread, including the endless foreground loops, with exit code 1.
            mi_exit.Dispose();
            cm.Dispose();
            logs.addSting("Сервис Остановлен", 1);
            noticon.Visible = false;
            System.Environment.Exit(1);
        }
    }
}
