/*
 * Persistent singleton that gives scenes shared helpers and keeps state in ephemeralData. The
 * helpers cover scene changes, frame-by-frame movement, particle placement, mouse picking, random
 * shuffling, distance checks and binary save/load. Scene changes clear audio and switch off the
 * input and back-button flags before loading. SaveData and LoadData move
 * ephemeralData.permanentData as its raw marshalled bytes, so a saved file is valid only if its
 * length equals Marshal.SizeOf of that struct.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

using System.Xml.Serialization;

using System.IO;
using System.Runtime.InteropServices;

public class sMath_GameManager : MonoBehaviour {
	static sMath_GameManager _instance = null;

    /// <summary>
    /// Holds the b_input and b_buttonBackState flags that the scene loaders switch, and the
    /// permanentData struct that SaveData writes.
    /// </summary>
    public sMath_EphemeralDATA ephemeralData;
    
    sMath_GameManager()
    {
        ephemeralData.Init();
    }
	/// <summary>
	/// The first call creates a GameObject carrying this component and marks it DontDestroyOnLoad,
	/// so every later call in any scene gets that same instance.
	/// </summary>
	public static sMath_GameManager getInstance () {
		if (_instance == null) {
			_instance = new GameObject ("sMath_GameManager").AddComponent<sMath_GameManager> ();
			DontDestroyOnLoad (_instance.gameObject);
		}
		return _instance;
	}
   
    /// <summary>
    /// Must run through StartCoroutine. Unity holds progress at 0.9 while allowSceneActivation is
    /// false, so the loop waits for that, then waits timer seconds before letting the scene switch.
    /// b_input stays false here; sMath_level111.Init, for one, sets it back to true.
    /// </summary>
    public IEnumerator ChangeScene(string scene_name,float timer=0)
    {
        sMath_AudioManager.ClearAudio();
        ephemeralData.b_buttonBackState = false;
        ephemeralData.b_input=false;
        AsyncOperation curoperation=UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene_name);
        curoperation.allowSceneActivation=false;
        while(curoperation.progress<0.9f)
        {
            yield return 0;
        }
        yield return new WaitForSeconds(timer);
        curoperation.allowSceneActivation=true;
        ephemeralData.b_buttonBackState = true;
    }
    /// <summary>
    /// Loads synchronously, so b_buttonBackState is false only while this call runs.
    /// </summary>
    public void LoadScene(string scene_name)
    {
        sMath_AudioManager.ClearAudio();
        ephemeralData.b_buttonBackState = false;
        ephemeralData.b_input=false;
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene_name);
        ephemeralData.b_buttonBackState = true;
    }
    /// <summary>
    /// Run as a coroutine; each frame steps obj toward target by moveSpeed * deltaTime. MoveTowards
    /// lands exactly on target once it is within one step, so the exact != test ends the loop.
    /// Example: speed 400 at 0.02 s frames moves 8 units a frame.
    /// </summary>
    public IEnumerator MoveToPositionOnLine(GameObject obj, Vector3 target, float moveSpeed, bool b_local = true)
    {
        if (b_local)
        {
            while (obj.transform.localPosition != target)
            {
                obj.transform.localPosition = Vector3.MoveTowards(obj.transform.localPosition, target, moveSpeed * Time.deltaTime);
                yield return 0;
            }
        }
        else
        {
            while (obj.transform.position != target)
            {
                obj.transform.position = Vector3.MoveTowards(obj.transform.position, target, moveSpeed * Time.deltaTime);
                yield return 0;
            }
           
        }
    }
    /// <summary>
    /// Starts the ParticleSystem, which cur_particle must carry, then moves it to pos; a null
    /// argument returns with no effect.
    /// </summary>
    public void PlayParticle(GameObject cur_particle, GameObject pos)
    {
        if (cur_particle == null || pos == null)
        {
            return;
        }
        cur_particle.GetComponent<ParticleSystem>().Play();
        cur_particle.transform.position = pos.transform.position;
    }
    public void PlayParticle(GameObject cur_particle, Vector3 pos)
    {
        if (cur_particle == null )
        {
            return;
        }
        cur_particle.GetComponent<ParticleSystem>().Play();
        cur_particle.transform.position = pos;
    }
    public void PlayParticle(GameObject cur_particle)
    {
        if (cur_particle == null)
        {
            return;
        }
        cur_particle.GetComponent<ParticleSystem>().Play();
        // The Vector2 from Getmouspos casts to a Vector3 with z = 0.
        cur_particle.transform.position = (Vector3)Getmouspos();
    }
    /// <summary>
    /// Shuffles objsArray in place with Length - 1 swaps of two distinct random indices. When b is
    /// true the swapped objects also trade world positions. Arrays of 0 or 1 elements are left as
    /// they are.
    /// </summary>
    public void OutoforderTransform(GameObject[] objsArray, bool b = false)
    {
        int i = objsArray.Length;
        for (int w = 0; w < i - 1; w++)
        {
            int[] arr = GetRandoms(2, 0, i);
            if (b == true)
            {
                Vector3 ts = objsArray[arr[0]].transform.position;
                objsArray[arr[0]].transform.position = objsArray[arr[1]].transform.position;
                objsArray[arr[1]].transform.position = ts;
            }

            GameObject cur_go = objsArray[arr[0]];
            objsArray[arr[0]] = objsArray[arr[1]];
            objsArray[arr[1]] = cur_go;
        }
    }
    public Vector2 Getmouspos()
    {
        // Needs a camera tagged MainCamera; the z of the world point is dropped.
        Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 m = new Vector2(v.x, v.y);
        return m;
    }
    public GameObject RayCast_obj()
    {
        // A zero-length ray returns the 2D collider lying under the mouse point, or null when
        // there is none.
        RaycastHit2D hit = Physics2D.Raycast(Getmouspos(), Vector2.zero);
         if (hit.collider != null)
         {
              return hit.collider.gameObject;
         }
        return null;
    }
    /// <summary>
    /// Draws distinct ints from [min, max) by redrawing any repeat. sum must not exceed max - min
    /// for the loop to finish. Example: GetRandoms(2, 0, 3) may return {2, 0}.
    /// </summary>
    public int[] GetRandoms(int sum, int min, int max)
    {
        int[] arr = new int[sum];
        int i = 0;
        while (i < sum)
        {
            int a = UnityEngine.Random.Range(min, max);
            bool flog = false;
            for (int y = 0; y < i; y++)
            {
                if (a == arr[y])
                    flog = true;
            }
            if (flog == false)
            {
                arr[i] = a;
                i++;
            }
        }
        return arr;
    }
    public bool GetTwoObjLenth(GameObject go1,GameObject go2,float len=0.5f)
    {
        // Compares the squared distance with len itself, so the default 0.5 accepts objects up to
        // about 0.707 units apart.
        if ((go1.transform.position - go2.transform.position).sqrMagnitude <= len)
            return true;
        return false;
    }
    public bool GetTwoObjLenth(GameObject go1, Vector3 go2, float len = 0.5f)
    {
        if ((go1.transform.position - go2).sqrMagnitude <= len)
            return true;
        return false;
    }
    public float GetTwoObjLenth(Vector3 v1, Vector3 v2)
    {
        return (v1 - v2).magnitude;
    }

    /// <summary>
    /// Writes permanentData to path + fileName, creating the file or truncating it, after making a
    /// StudyMath folder under path; a failure there is only logged. Returns false after logging if
    /// opening, marshalling or writing fails.
    /// </summary>
    public bool SaveData(string path, string fileName)
    {
        try
        {
            if (!Directory.Exists(path + "/StudyMath"))
            {
                Directory.CreateDirectory(path + "/StudyMath");

            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }

        FileStream cur_Fs = null;
        try
        {
            if (!File.Exists(path + fileName))
            {
                cur_Fs = new FileStream(path + fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
            }
            else
            {
                cur_Fs = new FileStream(path + fileName, FileMode.Truncate, FileAccess.ReadWrite, FileShare.ReadWrite);
            }
        }
        catch (Exception e)
        {
            Debug.Log("error in SaveData Open" + e.Message);
            if (cur_Fs != null)
                cur_Fs.Close();
            return false;
        }
        
        // Marshal.SizeOf gives the unmanaged layout size, and LoadData requires the file length to
        // match it.
        byte[] cur_Bytes = new byte[Marshal.SizeOf(ephemeralData.permanentData)];
        try
        {
            IntPtr h = Marshal.AllocHGlobal(Marshal.SizeOf(ephemeralData.permanentData));
            Marshal.StructureToPtr(ephemeralData.permanentData, h, false);
            Marshal.Copy(h, cur_Bytes, 0, Marshal.SizeOf(ephemeralData.permanentData));
            Marshal.FreeHGlobal(h);
        }
        catch (Exception e)
        {
            Debug.Log("error in SaveData StructureToPtr :" + e.Message);
            cur_Fs.Close();
            return false;
        }
        
        try
        {
            cur_Fs.Write(cur_Bytes, 0, cur_Bytes.Length);

            cur_Fs.Close();

            return true;
        }
        catch (Exception e)
        {
            Debug.Log("error in SaveData Write" + e.Message);
            cur_Fs.Close();
            return false;
        }
    }
    /// <summary>
    /// data is assigned only when every step succeeds; on any failure it keeps its incoming value
    /// and the method returns false.
    /// </summary>
    public bool LoadData(string path, string fileName, ref sMath_PerManentDATA data)
    {
        if (!File.Exists(path + fileName))
        {
            Debug.Log("Cannot find file" + path + fileName);
            return false;
        }

        FileStream cur_Fs = null;

        try
        {
            cur_Fs = new FileStream(path + fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }
        catch (Exception e)
        {
            Debug.Log("error in LoadData Open" + e.Message);
            if (cur_Fs != null)
                cur_Fs.Close();
            return false;
        }

        byte[] cur_Bytes = new byte[Marshal.SizeOf(data)];
        
        // Rejects any file whose length differs from the struct size, such as one written from a
        // struct with another layout.
        if (cur_Fs.Length != Marshal.SizeOf(data) && cur_Fs.CanRead)
        {
            Debug.Log("file be destroyed");
            cur_Fs.Close();
            return false;
        }

        try
        {
            cur_Fs.Read(cur_Bytes, 0, cur_Bytes.Length);
            cur_Fs.Close();
            Debug.Log("isAsync :"+cur_Fs.IsAsync);
        }
        catch (Exception e)
        {
            Debug.Log("error in LoadData Read" + e.Message);
            cur_Fs.Close();
            return false;
        }


        try
        {
            // Reverses SaveData: the bytes go into unmanaged memory and PtrToStructure builds a
            // new struct from them.
            IntPtr h = Marshal.AllocHGlobal(Marshal.SizeOf(data));
            Marshal.Copy(cur_Bytes, 0, h, cur_Bytes.Length);
            data = (sMath_PerManentDATA)Marshal.PtrToStructure(h, typeof(sMath_PerManentDATA));
            Marshal.FreeHGlobal(h);

            return true;
        }
        catch (Exception e)
        {
            Debug.Log("error in SaveData PtrToStructure :" + e.Message);
            return false;
        }
        
    }
}
