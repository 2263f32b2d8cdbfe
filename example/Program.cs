/*
 * Steps a Core scene at sixty frames a second until a console line arrives, then quits.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Valtanix;

new GameObject("Core", typeof(Camera), typeof(Core));
var line = Task.Run(Console.ReadLine);
while (!line.IsCompleted) {
    Engine.Frame(1 / 60f);
    Thread.Sleep(16);
}
Engine.Quit();
