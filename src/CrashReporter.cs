using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class CrashReporter : MonoBehaviour {
    // класс контролирующий отправку крашей на сервер

    // используем синглтон
    static private CrashReporter instance;

    // очереди для отложенной отправки
    static private Queue<string> _mes = new Queue<string>();
    /// <summary>
    /// Messages and stack traces are kept in two parallel queues. They must be enqueued and
    /// dequeued together, or pairs shift out of step.
    /// </summary>
    static private Queue<string> _stackTrace = new Queue<string>();

    // Подготавливаем способы отлова краша
    private void AwakeOnce() {
        // регистрируем хэндлеры
        RegisterExceptionHandlers();
    }

    void Awake() {
        if (instance == null) {
            instance = this;
            AwakeOnce();

            //проверяем очереди на содержимое для отправки
            StartCoroutine(Executer());

            // The reporter and its coroutine survive scene loads. Handlers are static and
            // registered once, only by the first instance.
            DontDestroyOnLoad(this);
        }
        else if (instance != this)
            Destroy(gameObject);
    }

    //отложенная отправка данных на сервер
    IEnumerator Executer() {
        while (true) {
            yield return new WaitForSeconds(0.5f);
            // Drains only while both queues hold items, so an unmatched entry waits instead of
            // being sent with the wrong trace.
            while (_mes.Count > 0 && _stackTrace.Count > 0) {

                AdSDK.SendCrash(_mes.Dequeue(), _stackTrace.Dequeue());
            }
        }
    }

    // регистрация хэндлеров
    static void RegisterExceptionHandlers() {
        AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(HandleException);
        Application.logMessageReceived += new Application.LogCallback(HandleLog);
    }

    static void HandleLog(string message, string stackTraceString, LogType type) {


        // проверка на исключение
        if (type == LogType.Exception) {

            _mes.Enqueue(type.ToString() + ":" + message);
            _stackTrace.Enqueue((stackTraceString));
        }
    }

    static void HandleException(System.Object sender, UnhandledExceptionEventArgs eArgs) {
        // берем исключение
        Exception e = (Exception)eArgs.ExceptionObject;

        // если не найдена папка - только пишем в лог и пропускаем
        if (e.GetBaseException() is System.IO.DirectoryNotFoundException) {
            // Directory-not-found errors are only logged locally and never queued for sending.
            Debug.Log((e.Message).ToString() + "\n" + (e.StackTrace).ToString());
            return;
        }
        // Routed through HandleLog so it shares the same queues and the Exception-type filter.
        HandleLog((e.Message).ToString(), (e.StackTrace).ToString(), LogType.Exception);
    }
}
