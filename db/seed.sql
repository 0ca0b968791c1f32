-- Seed data for the stand-in: a three-level region tree (a street has DISTINCTION 0), units at levels 1 (bureau), 2 (city) and
-- 3 (district) with a user each (password = user name + '123', stored as Encrypt.EnCrypt does),
-- reports in several categories and levels, with content tables and a few report lines.
INSERT INTO REGIONAL (REGIONALID, REGIONALNAME, PARREGIOANLID, DISTINCTION) VALUES
  (1, '北京市', NULL, 1), (2, '海淀区', 1, 2), (3, '朝阳区', 1, 3), (4, '中关村街道', 2, 0);

INSERT INTO REPORTUNIT (UNITID, UNITNAME, SHORTNAME, UNITLEVEL, REGIONID) VALUES
  (1, '北京市畜牧兽医局', '市局', 1, 1),
  (2, '北京市动物疫病预防控制中心', '市疫控', 2, 1),
  (3, '海淀区动物疫病预防控制中心', '海淀', 3, 2),
  (4, '朝阳区动物疫病预防控制中心', '朝阳', 3, 3);

INSERT INTO REPORTUSER (USERID, USERNAME, NICKNAME, PASSWORD, UNITID) VALUES
  (1, 'bureau', '局管理员', SHA2('bureau123', 256), 1),
  (2, 'city', '市级填报员', SHA2('city123', 256), 2),
  (3, 'haidian', '海淀填报员', SHA2('haidian123', 256), 3),
  (4, 'chaoyang', '朝阳填报员', SHA2('chaoyang123', 256), 4);

INSERT INTO REPORTINFO (REPORTID, REPORTTITLE, OWNERID, DURATION, CATEGORY, UNITLEVEL, TABLENAME, ISSHOW, CREATETIME) VALUES
  (1, '各区县禽流感抗体自测结果汇总表', 2, 2, 1, 3, 'RPT_KT', 1, '2026-01-05 09:00:00'),
  (2, '全市动物防疫综合月报', 1, 2, 0, 2, 'RPT_ZH', 1, '2026-01-06 09:00:00'),
  (3, '禽流感病原学监测阳性场户列表', 2, 1, 2, 3, 'RPT_BYX', 1, '2026-02-01 09:00:00'),
  (4, '防疫信息周报', 2, 1, 3, 2, 'RPT_FY', 1, '2026-03-01 09:00:00'),
  (5, '动物卫生监督信息年报', 2, 5, 4, 2, 'RPT_JD', 0, '2026-03-15 09:00:00');

CREATE TABLE RPT_KT (CONTENTID INT AUTO_INCREMENT PRIMARY KEY, LINEID INT, COL1 VARCHAR(100), COL2 DECIMAL(12,2), COL3 DECIMAL(12,2));
CREATE TABLE RPT_ZH (CONTENTID INT AUTO_INCREMENT PRIMARY KEY, LINEID INT, COL1 VARCHAR(100), COL2 DECIMAL(12,2));
CREATE TABLE RPT_BYX (CONTENTID INT AUTO_INCREMENT PRIMARY KEY, LINEID INT, COL1 VARCHAR(100), COL2 DECIMAL(12,2));
CREATE TABLE RPT_FY (CONTENTID INT AUTO_INCREMENT PRIMARY KEY, LINEID INT, COL1 VARCHAR(100), COL2 DECIMAL(12,2));
CREATE TABLE RPT_JD (CONTENTID INT AUTO_INCREMENT PRIMARY KEY, LINEID INT, COL1 VARCHAR(100), COL2 DECIMAL(12,2));

INSERT INTO REPORTLINE (LINEID, REPORTID, FULLTITLE, YEAR, DURATION1, DURATION2, CREATORID, ALTERMAN, STATUS, REGIONALID) VALUES
  (1, 1, '2026年1月海淀区禽流感抗体自测结果汇总表', 2026, 1, NULL, 3, 3, 0, 2),
  (2, 1, '2026年1月朝阳区禽流感抗体自测结果汇总表', 2026, 1, NULL, 4, 4, 20, 3),
  (3, 2, '2026年1月全市动物防疫综合月报', 2026, 1, NULL, 2, 2, 0, 1);

INSERT INTO RPT_KT (LINEID, COL1, COL2, COL3) VALUES
  (1, '鸡', 120, 110), (1, '鸭', 80, 70), (2, '鸡', 200, 190);

INSERT INTO ANIMAL (ANIMALID, ANIMALNAME, REMARK, PARENTANIMALID) VALUES
  (1, '禽', NULL, NULL), (2, '鸡', NULL, 1), (3, '鸭', NULL, 1), (4, '猪', NULL, NULL);
INSERT INTO EPIDEMIC (EPIDEMICID, EPIDEMICNAME, PARENTEPIDEMICID, INFECTED) VALUES
  (1, '禽流感', NULL, 1), (2, '新城疫', NULL, 1), (3, '猪瘟', NULL, 1);
INSERT INTO EPIDEMICEXTEND (ANIMALID, EPIDEMICID) VALUES (2, 1), (2, 2), (3, 1), (4, 3);
