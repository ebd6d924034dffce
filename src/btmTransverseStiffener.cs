/*
 * Builds bottom transverse stiffeners as Rhino Breps on one side of a plate and reports their
 * area, mass and centre of gravity with the mirrored side included. The constructor does all the
 * geometry once. It arrays a line across the plate in Y at a fixed X spacing and projects it onto
 * the plate. For each stiffener it builds two webs, a crown and two flanges and joins them. The
 * area, centroid and mass methods later read these stored part arrays and double each half to
 * count the copy mirrored across the XZ plane. getWeightParameters chains getMass and getMoments,
 * which recompute every area and centroid from the stored Breps on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Geometry;

namespace DradeRio;

class btmTransverseStiffener
{
    Plate plate;
    Laminate webLaminate;
    Laminate crownLaminate;
    double spacing,startPos,endPos;
    double height,width,flangeWidth;
    int numOfStiffeners;
    /// <summary>
    /// Each array holds one entry per stiffener, indexed alike, and is filled only by the
    /// constructor.
    /// </summary>
    Brep[] stiffenerGeometry;
    Brep[] stiffenerWebRightGeometry,stiffenerWebLeftGeometry;
    Brep[] stiffenerCrownGeometry;
    Brep[] stiffenerFlangeRightGeometry,stiffenerFlangeLeftGeometry;
    /// <summary>
    /// Read from the active Rhino document when the object is created, so a document must be open
    /// at that time.
    /// </summary>
    double tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;

    public btmTransverseStiffener(Plate plate,Laminate webLaminate, Laminate crownLaminate, double spacing,double startPos, double endPos, double height, double width, double flangeWidth)
    {
        this.plate = plate;
        this.webLaminate = webLaminate;
        this.crownLaminate = crownLaminate;
        this.spacing = spacing;
        this.startPos = startPos;
        this.endPos = endPos;
        this.height = height;
        this.width = width;
        this.flangeWidth = flangeWidth;        
        // The two corners share minimum X and minimum Z and span minimum Y to maximum Y, so the
        // line built from them crosses the plate along Y.
        BoundingBox bBox = plate.getBrep().GetBoundingBox(true);
        Point3d pt1 = bBox.Corner(true, true, true);
        Point3d pt2 = bBox.Corner(true, false, true);
        // A zero start puts the first stiffener one spacing in from the plate edge; this changes
        // only the parameter, and the field keeps 0.
        if(startPos == 0)
        {
            startPos = spacing;
        }
        pt1.X = pt1.X + startPos;
        pt2.X = pt1.X;
        Line line = new Line(pt1,pt2);
        // Example: startPos 0 becomes 500 with spacing 500; with endPos 3000 the range is
        // 3000-500+500 = 3000, giving 6 stiffeners at X offsets 500 through 3000.
        double range = (endPos-startPos)+spacing;
        numOfStiffeners = (int)Math.Round(range/spacing);
        // A range much shorter than the spacing rounds to zero, and this still yields one
        // stiffener.
        if(numOfStiffeners == 0)
        {
            numOfStiffeners = 1;
        }
        Curve[] crvArray = new Curve[numOfStiffeners];
        crvArray = arrayCurve(new LineCurve(line), new Vector3d(spacing, 0, 0), numOfStiffeners);
        stiffenerGeometry = new Brep[numOfStiffeners];
        stiffenerWebRightGeometry = new Brep[numOfStiffeners];
        stiffenerWebLeftGeometry = new Brep[numOfStiffeners];
        stiffenerCrownGeometry = new Brep[numOfStiffeners];
        stiffenerFlangeLeftGeometry = new Brep[numOfStiffeners];
        stiffenerFlangeRightGeometry = new Brep[numOfStiffeners];
        Curve[] projectWebLCrvArray = new Curve[numOfStiffeners];
        Curve[] projectWebRCrvArray = new Curve[numOfStiffeners];
        Curve[] projectWebLCurveArray = new Curve[numOfStiffeners];
        Curve[] projectWebRCurveArray = new Curve[numOfStiffeners];
        Line[] crownLineArray = new Line[numOfStiffeners];
        Line[] webRLineArray = new Line[numOfStiffeners];
        Line[] webLLineArray = new Line[numOfStiffeners];
        Curve[] perimeter = new Curve[numOfStiffeners];
        Brep brep = plate.getBrep();
        for (int i = 0; i < numOfStiffeners; i++)
        {            

            //the perimeter of the stiffener is also projected to the surface
            perimeter[i] = Curve.ProjectToBrep(crvArray[i],brep,new Vector3d(0,0,1),tolerance)[0];
            // The normal comes only from face 0's underlying surface, evaluated at the point
            // nearest the start of the projected line.
            Point3d perimctrlPoint = perimeter[i].PointAtStart;
            Point3d closesPt = brep.ClosestPoint(perimctrlPoint);
            Surface srf = brep.Faces[0].UnderlyingSurface();
            double u;
            double v;
            srf.ClosestPoint(closesPt,out u,out v);
            Vector3d surfNormal = srf.NormalAt(u,v);
            surfNormal.Unitize();


            // Offsetting in the world XY plane moves the transverse line by half the width along
            // X, giving the two web feet, one on each side.
            projectWebRCurveArray[i] = perimeter[i].Offset(Plane.WorldXY, width/2, tolerance, CurveOffsetCornerStyle.None)[0];
            projectWebLCurveArray[i] = perimeter[i].Offset(Plane.WorldXY, -width/2, tolerance, CurveOffsetCornerStyle.None)[0];

            // Projecting along the local surface normal lays the offset feet back onto the plate.
            projectWebRCrvArray[i] = Curve.ProjectToBrep(projectWebRCurveArray[i], brep, surfNormal, tolerance)[0];
            projectWebLCrvArray[i] = Curve.ProjectToBrep(projectWebLCurveArray[i], brep, surfNormal, tolerance)[0];            

            Point3d closestPt1 = projectWebRCrvArray[i].PointAtStart;
            Point3d closestPt2 = projectWebLCrvArray[i].PointAtStart;
            Point3d closesPt1 = brep.ClosestPoint(closestPt1);
            Point3d closesPt2 = brep.ClosestPoint(closestPt2);
            double RW;
            double RV;
            srf.ClosestPoint(closesPt1, out RW, out RV);
            double LW;
            double LV;
            srf.ClosestPoint(closesPt2, out LW, out LV);
            Vector3d surfNormalR = srf.NormalAt(RW, RV);
            Vector3d surfNormalL = srf.NormalAt(LW, LV);
            surfNormalR.Unitize();
            surfNormalL.Unitize();
            // Both normals are turned to point downward, so subtracting normal times height below
            // moves each web top up and away from the plate. Example: normal (0,0,-1) and height
            // 100 put the top 100 above the foot.
            if (surfNormalR.Z > 0)
            {
                surfNormalR = -surfNormalR;
            }
            if (surfNormalL.Z > 0)
            {
                surfNormalL = -surfNormalL;
            }
            Point3d endofRl = closestPt1 - surfNormalR * height;
            Point3d endofLl = closestPt2 - surfNormalL * height;

            crownLineArray[i] = new Line(endofRl, endofLl);
            webRLineArray[i] = new Line(closestPt1, endofRl);
            webLLineArray[i] = new Line(closestPt2, endofLl);

            double distanceR = projectWebRCrvArray[i].PointAtStart.DistanceTo(endofRl);
            double distanceL = projectWebRCrvArray[i].PointAtStart.DistanceTo(endofLl);
            Point3d firstPt;
            Point3d secondPt;
            Line WR;
            Line WL;
            // Whichever top point lies closer to the right foot's start becomes the top of the
            // right web, and the other becomes the top of the left web. The crown joins them.
            if(distanceR<distanceL)
            {
                firstPt = endofRl; secondPt = endofLl;
                WR = new Line(projectWebRCrvArray[i].PointAtStart, firstPt);
                WL = new Line(projectWebLCrvArray[i].PointAtStart,secondPt);
            }
            else
            {
                firstPt = endofLl; secondPt = endofRl;
                WR = new Line(projectWebRCrvArray[i].PointAtStart, firstPt);
                WL = new Line(projectWebLCrvArray[i].PointAtStart, secondPt);
            }
            crownLineArray[i] = new Line(firstPt, secondPt);
            webRLineArray[i] = WR;
            webLLineArray[i] = WL;
            // Flange outer curves are offset outward by flangeWidth in XY, opposite signs per
            // side, then projected back onto the plate along Z.
            Curve fR = projectWebRCrvArray[i].Offset(Plane.WorldXY, flangeWidth, tolerance, CurveOffsetCornerStyle.None)[0];
            Curve fL = projectWebLCrvArray[i].Offset(Plane.WorldXY, -flangeWidth, tolerance, CurveOffsetCornerStyle.None)[0];
            fR = Curve.ProjectToBrep(fR, brep, new Vector3d(0,0,1), tolerance)[0];
            fL = Curve.ProjectToBrep(fL, brep, new Vector3d(0,0,1), tolerance)[0];
            // Each web is swept with the projected foot curve as the rail and the straight web
            // line as the profile.
            stiffenerWebRightGeometry[i] = Brep.CreateFromSweep(projectWebRCrvArray[i], webRLineArray[i].ToNurbsCurve(), false, tolerance)[0];
            stiffenerWebLeftGeometry[i] = Brep.CreateFromSweep(projectWebLCrvArray[i], webLLineArray[i].ToNurbsCurve(), false, tolerance)[0];
            
            // The crown is lofted between the edge at index 2 of each web sweep, so it depends on
            // the edge order that the sweep returns.
            stiffenerCrownGeometry[i] = Brep.CreateFromLoft(new Curve[] { stiffenerWebRightGeometry[i].Edges[2], stiffenerWebLeftGeometry[i].Edges[2] }, Point3d.Unset, Point3d.Unset, LoftType.Normal, false)[0];
            // Each flange surface spans its outer curve and its web foot.
            stiffenerFlangeLeftGeometry[i] = Brep.CreateEdgeSurface(new Curve[] { fL, projectWebLCrvArray[i] });
            stiffenerFlangeRightGeometry[i] = Brep.CreateEdgeSurface(new Curve[] { fR, projectWebRCrvArray[i] });
            
            // The five parts are joined, and only the first joined Brep is kept as the stiffener.
            stiffenerGeometry[i] = Brep.JoinBreps(new Brep[] { stiffenerWebRightGeometry[i], stiffenerWebLeftGeometry[i], stiffenerCrownGeometry[i], stiffenerFlangeLeftGeometry[i], stiffenerFlangeRightGeometry[i] }, tolerance)[0];
        }
    }
    //This function creates an array of curves which will be used to create stiffener breps.
    Curve[] arrayCurve(Curve G, Vector3d D, int N)
    {
        // The first copy stays in place and copy i is shifted by D times i. Spacing 500 with N 3
        // gives offsets 0, 500 and 1000. A null curve or an invalid vector returns an empty array.
        var curves = new List<Curve>(N);

        if (G != null && D.IsValid && N >= 0)
        {
            for (int i = 0; i < N; i++)
            {
                var xform = Transform.Translation(D * i);
                var dup = G.Duplicate();
                dup.Transform(xform);
                curves.Add((Curve)dup);
            }
        }
        return curves.ToArray();
    }
    //This function returns the geometry of the stiffeners.
    public Brep[] getBrep()
    {
        return stiffenerGeometry;
    }
    //This function returns the mirror geometry of the stiffeners.
    public Brep[] getMirrorBrep()
    {
        // Duplicates are mirrored so the stored geometry is left unchanged. The plane through the
        // origin with a Y normal is the XZ plane, so Y flips sign.
        Brep[] mirrorBrep = new Brep[stiffenerGeometry.Length];
        for (int i = 0; i<mirrorBrep.Length;i++)
        {
            mirrorBrep[i] = stiffenerGeometry[i].DuplicateBrep();
            mirrorBrep[i].Transform(Transform.Mirror(new Plane(new Point3d(0,0,0),Vector3d.YAxis)));
        }
        return mirrorBrep;
    }
    //This function returns the area of the web.
    double getWebArea()
    {
        // Sums one side only; getArea and the mass methods apply the factor of two.
        double totalArea = 0;
        double totalArea2 = 0;
        for (int i = 0; i<numOfStiffeners;i++)
        {            
            totalArea = totalArea + stiffenerWebRightGeometry[i].GetArea();
        }
        for (int i = 0; i<numOfStiffeners;i++)
        {
            totalArea2 = totalArea2 + stiffenerWebLeftGeometry[i].GetArea();
        }
        return totalArea+totalArea2;
    }
    //This function returns the area of the crown.
    double getCrownArea()
    {
        double totalArea = 0;
        for (int i = 0; i<numOfStiffeners;i++)
        {            
            totalArea = totalArea + stiffenerCrownGeometry[i].GetArea();
        }
        return totalArea;
    }
    //This function returns the area of the flange.
    double getFlangesArea()
    {
        double totalArea = 0;
        double totalArea2 = 0;
        for (int i = 0; i<numOfStiffeners;i++)
        {            
            totalArea = totalArea + stiffenerFlangeLeftGeometry[i].GetArea();
            totalArea2 = totalArea2+ stiffenerFlangeRightGeometry[i].GetArea();
        }
        return totalArea + totalArea2;
    }
    //This function returns the area of the stiffeners on both sides.
    public double getArea()
    {
        // The factor of two adds the mirrored stiffeners on the other side.
        return (getWebArea()+getCrownArea()+getFlangesArea())*2;
    }
    //This function returns the crown centre of gravity.
    Point3d getCrownCG()
    {
        // One centroid is taken over all crown Breps of this side together.
        Point3d cg = AreaMassProperties.Compute(stiffenerCrownGeometry).Centroid;
        return cg;
    }
    //This function returns the web centre of gravity.
    Point3d getWebCG()
    {
        Point3d cgR = AreaMassProperties.Compute(stiffenerWebRightGeometry).Centroid;
        Point3d cgL = AreaMassProperties.Compute(stiffenerWebLeftGeometry).Centroid;
        double areaR = AreaMassProperties.Compute(stiffenerWebRightGeometry).Area;
        double areaL = AreaMassProperties.Compute(stiffenerWebLeftGeometry).Area;
        // Right and left centroids are averaged by area. Y is set to 0 because the mirrored half
        // cancels it.
        double totalAreaX = cgR.X * areaR + cgL.X * areaL;
        double totalAreaZ = cgR.Z * areaR + cgL.Z * areaL;
        double totalArea = areaR + areaL;
        return new Point3d(totalAreaX/totalArea, 0, totalAreaZ/totalArea);
    }
    //This function returns the flanges centre of gravity.
    Point3d getFlangesCG()
    {
        // Same area-weighted combination as the web, applied to the two flange sets.
        Point3d cgR = AreaMassProperties.Compute(stiffenerFlangeRightGeometry).Centroid;
        Point3d cgL = AreaMassProperties.Compute(stiffenerFlangeLeftGeometry).Centroid;
        double areaR = AreaMassProperties.Compute(stiffenerFlangeRightGeometry).Area;
        double areaL = AreaMassProperties.Compute(stiffenerFlangeLeftGeometry).Area;
        double totalAreaX = cgR.X * areaR + cgL.X * areaL;
        double totalAreaZ = cgR.Z * areaR + cgL.Z * areaL;
        double totalArea = areaR + areaL;
        return new Point3d(totalAreaX/totalArea, 0, totalAreaZ/totalArea);
    }
    //This function returns the mass of the web based on laminate.
    double getWebMass()
    {
        // Doubles one side's area for both sides, then multiplies by the laminate's mass per area.
        return 2*getWebArea()*webLaminate.getMassPerArea();
    }
    //This function returns the mass of the crown based on laminate.
    double getCrownMass()
    {
        return 2*getCrownArea()*crownLaminate.getMassPerArea();
    }
    //This function returns the mass of the flanges based on laminate.
    double getFlangesMass()
    {
        // Flanges are weighed with the web laminate, not a laminate of their own.
        return 2*getFlangesArea()*webLaminate.getMassPerArea();
    }
    //This function returns the total mass.
    public double getMass()
    {
        return getWebMass()+getCrownMass()+ getFlangesMass();
    }
    //This function returns the total centre of gravity.
    public Point3d getCG()
    {
        // The result is the mass-weighted mean of the component centroids: each moment is mass
        // times centroid coordinate, and their sum is divided by total mass.
        double totalMass = getMass();
        double[] totalMoments = new double[3];
        double[] webMoment = new double[]{getWebMass()*getWebCG().X,getWebMass()*getWebCG().Y,getWebMass()*getWebCG().Z};
        double[] crownMoment = new double[]{getCrownMass()*getCrownCG().X,getCrownMass()*getCrownCG().Y,getCrownMass()*getCrownCG().Z};
        double[] flangeMoment = new double[]{getFlangesMass()*getFlangesCG().X,getFlangesMass()*getFlangesCG().Y,getFlangesMass()*getFlangesCG().Z};
        for (int i = 0; i<3; i++)
        {
            totalMoments[i] = webMoment[i] + crownMoment[i] + flangeMoment[i];
            totalMoments[i] = totalMoments[i] / totalMass;
        }
        // Y is returned as 0, consistent with the symmetric pair about the XZ plane.
        return new Point3d(totalMoments[0],0,totalMoments[2]);        
    }
    //This function returns the moments of the system.
    public double[] getMoments()
    {
        double totalMass = getMass();
        // X and Z moments are the centre of gravity times total mass. getCG runs twice here, and
        // each run recomputes every area and centroid.
        return new double[]{getCG().X*totalMass,0,getCG().Z*totalMass};
    }
    //This function returns the weight parameters -> lightship.
    public Weight getWeightParameters()
    {
        // Packs total mass and the moment triple into a Weight.
        return new Weight(getMass(),getMoments());
    }
}
