/*
 * Catches exceptions that escape UI-thread handlers and shows a Yes/No dialog naming the method
 * that threw and its message, so the user decides whether the program keeps running.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace DateNaChan
{
    public partial class App : Application
    {
        public App()
        {
            //에러 발생 여부를 확인하기 위해 DispatcherUnhandledException에 에러 발생시 처리하는 메서드(App_DispatcherUnhandledException를 추가합니다.
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            string targetName = e.Exception.TargetSite.Name;
            string errorMessage = e.Exception.Message;

            if (MessageBox.Show($"例外が{targetName}で発生。プログラムを継続しますか？\r\nエラーメッセージ：{errorMessage}", "DispatcherUnhandledException", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
                // Marking the exception handled keeps the application alive; choosing No leaves it
                // unhandled, so WPF's default shutdown goes ahead.
                e.Handled = true;
            }
        }
    }
}
