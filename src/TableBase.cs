/*
 * Maps a subclass's public properties to and from a PlayerIO BigDB object stored in a table named
 * after the runtime type, keyed by a caller-supplied id. Save and Modify read each property by
 * reflection and copy only int, float, uint, long, bool, string and DateTime values; anything else
 * is logged and skipped. The two Load methods work the other way, writing stored values back
 * through property setters, so any side effects in a subclass's setters run during loading. Every
 * database call is asynchronous: results arrive only through the callbacks, never as return
 * values.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using PlayerIOClient;

public abstract class TableBase
{
    /// <summary>
    /// Builds a new object from every supported property and asks BigDB to create it under id; the
    /// success handler then saves the returned object.
    /// </summary>
    public void Save(string id)
    {
        Type type = this.GetType();

        DatabaseObject dataObj = new DatabaseObject();        
        PropertyInfo[] infos = type.GetProperties();

        foreach (var info in infos)
        {
            // Type tests run on the boxed value, so a null string fails every test and lands in
            // the error branch, and an enum property is not an int, so it is skipped too.
            object value = info.GetValue(this, null);
            if (value is int)
            {
                dataObj.Set(info.Name, (int)value);
            }
            else if (value is float)
            {
                dataObj.Set(info.Name, (float)value);
            }
            else if (value is uint)
            {
                dataObj.Set(info.Name, (uint)value);
            }
            else if (value is long)
            {
                dataObj.Set(info.Name, (long)value);
            }
            else if (value is bool)
            {
                dataObj.Set(info.Name, (bool)value);
            }
            else if (value is string)
            {
                dataObj.Set(info.Name, (string)value);
            }
			else if (value is DateTime)
			{
				dataObj.Set(info.Name, (DateTime)value);
			}
			else
            {
                LogHelper.Instance.LogError("Error:Invalid param Type.");
                continue;
            }
        }
        LogHelper.Instance.Log(dataObj.ToString());


        // Save takes no callback, so a caller cannot learn when the object exists or whether
        // creation failed; errors only reach the log.
        DataManager.Instance.Client.BigDB.CreateObject(type.Name, id, dataObj, (DatabaseObject ret) =>
        {
            ret.Save();
        }, (PlayerIOError error) =>
        {
            LogHelper.Instance.LogError(error.Message);
        });
    }

    /// <summary>
    /// Copies every writable public property that the stored object holds back onto this instance
    /// (properties it lacks keep their values), then calls the callback.
    /// </summary>
    public void Load(string id, Callback callback, Callback<PlayerIOError> errorCallBack = null)
    {
        DataManager.Instance.Client.BigDB.Load(this.GetType().Name, id,
            delegate(DatabaseObject dataObj)
            {               
                if (dataObj != null)
                {
                    Type type = this.GetType();
                    PropertyInfo[] infos = type.GetProperties();
                    foreach (PropertyInfo info in infos)
                    {
                        // Read-only properties and keys absent from the stored object are skipped;
                        // the rest are assigned by name through their setters, so subclass setter
                        // logic runs.
                        if (!info.CanWrite || !dataObj.Contains(info.Name)) continue;
                        type.InvokeMember(info.Name, BindingFlags.SetProperty, Type.DefaultBinder, this,
                            new object[] { dataObj[info.Name] });
                    }
                }

                // callback runs even when no object exists for id (dataObj is null), so the caller
                // cannot tell a missing record from a loaded one.
                callback();
            },
            delegate(PlayerIOError error)
            {
                LogHelper.Instance.LogError(error.ToString());
                if (errorCallBack != null)
                {
                    errorCallBack(error);
                }
            }
        );
    }

    /// <summary>
    /// Fills list from the array field listName of the stored object: each array entry becomes a
    /// new instance of type, built with its parameterless constructor and given every public
    /// property of that type from the entry. T must be assignable from type or the cast fails.
    /// </summary>
    public void Load<T>(List<T> list, string listName, Type type, string id, Callback callback, Callback<PlayerIOError> errorCallBack = null)
    {
        DataManager.Instance.Client.BigDB.Load(this.GetType().Name, id, 
            delegate(DatabaseObject dataObj)
            {
                if (dataObj != null)
                {
                    // The list is cleared only once an object has been found, so a missing record
                    // leaves its old contents.
                    list.Clear();
                    DatabaseArray dataArray = dataObj.GetArray(listName);

                    PropertyInfo[] infos = type.GetProperties();
                    // type needs a public parameterless constructor; without one conInfo is null
                    // and Invoke fails.
                    ConstructorInfo conInfo = type.GetConstructor(Type.EmptyTypes);
                    for (int i = 0; i < dataArray.Count; i++)
                    {
                        object obj = conInfo.Invoke(null);
                        // Unlike the single-object Load, no CanWrite or Contains check is made, so
                        // every public property of type is assigned from each entry.
                        foreach (PropertyInfo info in infos)
                        {
                            type.InvokeMember(info.Name, BindingFlags.SetProperty, Type.DefaultBinder, obj, 
                                new object[] { dataArray.GetObject(i)[info.Name] });
                        }
                        list.Add((T)obj);
                    }                    

                    callback();                    
                }
                else if (errorCallBack != null)
                {
                    // A missing record calls errorCallBack with null instead of callback, unlike
                    // the single-object Load.
                    errorCallBack(null);
                }
            },
            delegate(PlayerIOError error)
            {
                LogHelper.Instance.LogError(error.ToString());
                if (errorCallBack != null)
                {
                    errorCallBack(error);
                }
            }
        );
    }

    /// <summary>
    /// Writes this instance's properties into the stored object, creating it if needed, then saves.
    /// With no keys it returns at once and neither callback runs.
    /// </summary>
    public void Modify(string id, Callback callback, Callback<PlayerIOError> errorCallBack = null, params string[] keys)
    {
        if (keys.Length < 1)
        {
            return;
        }

        DataManager.Instance.Client.BigDB.LoadOrCreate(this.GetType().Name, id,
            delegate(DatabaseObject dataObj)
            {
                Type type = this.GetType();
                PropertyInfo[] infos = type.GetProperties();

                object value;
                // Whether the stored object is treated as existing depends only on whether it
                // holds keys[0]. If so, just the named properties are written: Modify(id, cb,
                // null, "Level", "Exp") on a record with Level updates Level and Exp and leaves
                // the rest. Otherwise every supported property is written, as Save does.
                if (dataObj.Contains(keys[0]))
                {
                    for (int i = 0; i < keys.Length; i++)
                    {
                        foreach (PropertyInfo info in infos)
                        {
                            // Names match case-sensitively; a key with no matching property is
                            // silently ignored, and break stops at the first match.
                            if (info.Name.Equals(keys[i]))
                            {
                                value = info.GetValue(this, null);
                                if (value is int)
                                {
                                    dataObj.Set(info.Name, (int)value);
                                }
                                else if (value is float)
                                {
                                    dataObj.Set(info.Name, (float)value);
                                }
                                else if (value is uint)
                                {
                                    dataObj.Set(info.Name, (uint)value);
                                }
                                else if (value is long)
                                {
                                    dataObj.Set(info.Name, (long)value);
                                }
                                else if (value is bool)
                                {
                                    dataObj.Set(info.Name, (bool)value);
                                }
                                else if (value is string)
                                {
                                    dataObj.Set(info.Name, (string)value);
                                }
                                else if (value is DateTime)
                                {
                                    dataObj.Set(info.Name, (DateTime)value);
                                }
                                else
                                {
                                    // An unsupported or null value is logged and that key is left
                                    // unchanged in the stored object.
                                    LogHelper.Instance.LogError("Error:Invalid param Type.");
                                }
                                break;
                            }
                        }

                    }                    
                }
                else
                {
                    foreach (PropertyInfo info in infos)
                    {
                        value = info.GetValue(this, null);
                        if (value is int)
                        {
                            dataObj.Set(info.Name, (int)value);
                        }
                        else if (value is float)
                        {
                            dataObj.Set(info.Name, (float)value);
                        }
                        else if (value is uint)
                        {
                            dataObj.Set(info.Name, (uint)value);
                        }
                        else if (value is long)
                        {
                            dataObj.Set(info.Name, (long)value);
                        }
                        else if (value is bool)
                        {
                            dataObj.Set(info.Name, (bool)value);
                        }
                        else if (value is string)
                        {
                            dataObj.Set(info.Name, (string)value);
                        }
                        else if (value is DateTime)
                        {
                            dataObj.Set(info.Name, (DateTime)value);
                        }
                        else
                        {
                            LogHelper.Instance.LogError("Error:Invalid param Type.");
                            continue;
                        }

                    }
                }

                
                // callback is invoked right after Save is issued, not from a save-completion
                // handler.
                dataObj.Save();

                callback();
            },
            delegate(PlayerIOError error)
            {
                LogHelper.Instance.LogError(error.ToString());
                if (errorCallBack != null)
                {
                    errorCallBack(error);
                }
            }
        );
    }
}
