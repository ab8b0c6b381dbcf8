/*
 * Manages program entries under the machine-wide registry hive. It adds and removes startup values
 * under the Run key and checks whether a name is a direct subkey of SOFTWARE. SetAutoRun and
 * delRegKey report failure as false instead of throwing.
 */
using System;
using System.Management;
using Microsoft.Win32;//需要此类模块
namespace JxCommonClass
{
   public class RecC
    {
       public bool SetAutoRun(string keyName, string filePath)
       {//------filePath必须是exe
           //-----------在Windows 7\Windows 8\Windows10的系统上，没有修改权限，则需要以管理员的身份运行程序

           try
           {
               // Writing under LocalMachine needs write access to that key. Without it, or if the
               // key is missing, the exception is caught and false is returned.
               RegistryKey reg = Registry.LocalMachine;//=====系统重启后才会自启动--.LocalMachine
               RegistryKey key = reg.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);//Run─>注册表使每次启动
               key.SetValue(keyName, filePath); //value直接写完整的路径(含exe后缀名)
               key.Close();
               return true;
           }
           catch 
           {
               return false;
           }
       }
       //检测指定项 -- name指程序项 如：steam.exe
       public bool IsRegeditExist(string name)
       {
           bool exist = false;
           string[] subkeyNames;
           RegistryKey HKLM = Registry.LocalMachine;
           RegistryKey Software = HKLM.OpenSubKey("SOFTWARE");
           subkeyNames = Software.GetSubKeyNames();
           Software.Close();
           foreach (string keyName in subkeyNames)
           {
               // The name is compared case-insensitively with direct subkeys of SOFTWARE only, not
               // with values under Run.
               if (keyName.ToLower() == name.ToLower()) exist = true;
           }
           return exist;
       }
       //删除
       public bool delRegKey(string name)
       {
           RegistryKey HKLM = Registry.LocalMachine;
           RegistryKey run32 = HKLM.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
           // Only the deletion is inside the try. DeleteValue throws when the value does not
           // exist, which returns false.
           try
           {
               run32.DeleteValue(name);
               return true;
           }
           catch
           {
               return false;
           }
       }
    }
}
