/*
 * Startup window that enforces a single running instance through a named system mutex, then hides
 * itself and opens the main PanelForm, kept in a static field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using Standalone;
using System.Security.AccessControl;
using System.IO;

namespace Standalone
{
    /// <summary>
    /// InitWindow.xaml 的交互逻辑
    /// </summary>
    /// 
   
    public partial class InitWindow : Window
    {
         /// <summary>
         /// Skin root built once from the working directory at type load, so every image path in
         /// the application depends on where the process was started.
         /// </summary>
         public static String UIFolder = Directory.GetCurrentDirectory() + @"\UI\Default\";
         public static PanelForm       MainPanel;
    
        private Mutex m;

        public InitWindow()
        {
            bool firstInstance = false;
          
            try 
            { 
                // Success means another instance already created the mutex, so firstInstance stays
                // false and the process exits below; only the not-found exception marks this as
                // the first instance.
                m = Mutex.OpenExisting("Standalone_MUX"); 
            } 
            catch (WaitHandleCannotBeOpenedException)                
            {     
                firstInstance = true;     
            }
            catch(Exception) 
            {
                Environment.Exit(0);
            }

            if (firstInstance == true)
            {
                MutexSecurity securitySettings = new MutexSecurity();
                // Created already owned and held in a field for the lifetime of this window.
                m = new Mutex(true, "Standalone_MUX");
            }
            else
            {
                    Environment.Exit(0);
            }

            InitializeComponent();            
           
            Hide();
            MainPanel = new PanelForm();
            MainPanel.Show();
        }
    }
    
    
}
