/*
 * Declares storage and lookup for face records, hit records and not-hit records, with every method
 * taking an explicit connection string and all but DeleteFaceInfo returning a DataTable. Hit and
 * not-hit records, and face info listed by time, follow a count-then-page pattern over a begin
 * time, end time and factor string.
 */
using System;
using BIMS_DBA.Model;
using System.Data;

namespace BIMS_DBA.Interface
{
    public interface IFaceRecognition
    {
        DataTable InsertFaceInfo(NDBRecord_Model _model, string conn);
        bool DeleteFaceInfo(NDBQuery_Model _model, string conn);
        DataTable GetAllFeature(string conn);
        DataTable GetEmFeature(NDBQuery_Model _model, string conn);

        DataTable GetFaceInfoCount(DateTime begintime, DateTime endtime, string factor, string conn);
        /// <summary>
        /// Takes the same time range and factor as GetFaceInfoCount plus pagesize and pagenumber,
        /// so the count can tell a caller how many pages to request.
        /// </summary>
        DataTable SelectFaceInfo(DateTime begintime, DateTime endtime, string factor, int pagesize, int pagenumber, bool getfullimage, string conn);
        DataTable SelectFaceInfo(NDBQuery_Model _model, bool getfullimage, string conn);
        DataTable GetFaceInfo(NDBQuery_Model _model, bool getfullimage, string conn);
        DataTable UpdateFaceInfo(NDBQuery_Model _model, string conn);

        DataTable InsertHitRecord(NDBRecord_Model _model, string conn);
        DataTable InsertHitRecordDetail(NDBRecord_Model _model, string conn);
        DataTable GetHitRecordCount(DateTime begintime, DateTime endtime, string factor, string conn);
        DataTable SelectHitRecord(DateTime begintime, DateTime endtime, string factor, int pagesize, int pagenumber, string conn);
        DataTable SelectHitRecordDetail(int topnum, NDBQuery_Model _model, string conn);
        /// <summary>
        /// Overload of GetFaceInfo without the getfullimage flag.
        /// </summary>
        DataTable GetFaceInfo(NDBQuery_Model _model, string conn);

        //未抓拍记录
        DataTable InsertNotHitRecord(NDBRecord_Model _model, string conn);
        DataTable GetNotHitRecordCount(DateTime begintime, DateTime endtime, string factor, string conn);
        DataTable SelectNotHitRecord(DateTime begintime, DateTime endtime, string factor, int pagesize, int pagenumber, string conn);
    }
}
